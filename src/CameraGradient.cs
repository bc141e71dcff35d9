/*
 * Draws a gradient sky behind the camera it sits on. A quad carrying the settings' gradient
 * material is parented to the camera and is resized, turned and raised in every LateUpdate. An
 * optional sky prefab is kept at a fixed offset from the camera. The quad's height follows the
 * camera's height through horizonOffset and horizonDistance, which Animate can blend toward
 * another CameraGradient. Deinitialize destroys both objects so that Initialize can build them
 * again.
 */
using UnityEngine;
using Fibers;

public class CameraGradient : MonoBehaviour
{
    private Camera cam;
    private GameSettings settings;
    private Transform skyObject;

    // Quad
    private GameObject skyQuad;
    private Transform skyQuadTransform;

    /// <summary>
    /// Multiplier applied to the field-of-view height factor when sizing the quad.
    /// </summary>
    const float size = 1200;
    public float horizonOffset = 161;
    public float horizonDistance = 121;

    private Vector3 upVector = new Vector3(0, 1, 0);

    /// <summary>
    /// Captures the current values once, then lerps both toward dest over duration; dest is read on
    /// every step, so changes made to it during the blend are followed.
    /// </summary>
    public System.Collections.IEnumerator Animate(float duration, CameraGradient dest)
    {
        float offset = horizonOffset;
        float distance = horizonDistance;
        yield return FiberAnimations.Animate(duration, (t) =>
        {
            horizonOffset = Mathf.Lerp(offset, dest.horizonOffset, t);
            horizonDistance = Mathf.Lerp(distance, dest.horizonDistance, t);
        });
    }

    void Awake()
    {
        Initialize();
    }

    public void Deinitialize()
    {
        if (skyQuad != null)
            Destroy(skyQuad);

        skyQuad = null;
        skyQuadTransform = null;

        if (skyObject != null)
            Destroy(skyObject.gameObject);

        skyObject = null;
    }

    public void Initialize()
    {
        // The quad doubles as the initialized flag, so repeated calls, including the one from
        // Awake, do not create duplicates.
        if (skyQuad == null)
        {
            cam = gameObject.GetComponent<Camera>();
            settings = GameSettings.GetSettings();

            skyQuad = GameObject.CreatePrimitive(PrimitiveType.Quad);
            // The primitive comes with a collider; destroying it keeps the sky quad out of
            // physics.
            Destroy(skyQuad.collider);

            skyQuadTransform = skyQuad.transform;
            skyQuadTransform.parent = transform;
            skyQuadTransform.localPosition = new Vector3(0, 0, 500);
            skyQuadTransform.localRotation = Quaternion.identity;
            skyQuad.renderer.material = settings.gradientMaterial;

            if (settings.skyObjectPrefab != null)
            {
                GameObject gObject = (GameObject)Instantiate(settings.skyObjectPrefab);
                skyObject = gObject.transform;

            }
        }
    }

    void LateUpdate()
    {
        skyQuad.SetActive(cam.enabled);

        if (skyObject != null)
        {
            skyObject.gameObject.SetActive(cam.enabled);
        }

        if (skyQuad.activeSelf)
        {
            Vector3 startPos = skyQuadTransform.position - transform.position;
            startPos.y = 0;

            // Visible height per unit of distance. At a 60 degree FOV, 2*tan(30°) ≈ 1.155, so
            // width ≈ 1386 and the quad is about 2464 by 1386.
            float height = 2 * Mathf.Tan(cam.fieldOfView / 2 * Mathf.Deg2Rad);
            float width = height * size;

            skyQuadTransform.localScale = new Vector3(width * (16f / 9f), width, 1f);
            // startPos is the camera-to-quad offset flattened onto the ground plane, so the quad
            // turns with the camera's heading but not its pitch.
            skyQuadTransform.rotation = Quaternion.LookRotation(startPos, upVector);

            Vector3 position = skyQuadTransform.position;
            // The quad sinks as the camera rises. With horizonDistance 121 and horizonOffset 161,
            // a camera at y 121 puts the quad at -500 + 161 = -339.
            position.y = -(transform.position.y / horizonDistance) * 500f + horizonOffset;
            skyQuadTransform.position = position;

            if (skyObject != null)
            {
                skyObject.position = transform.position +  new Vector3(209f, 70f, 246f);
                skyObject.rotation = skyQuadTransform.rotation;
            }
        }
    }

    void OnDisable()
    {
        if (skyObject != null)
        {
            skyObject.gameObject.SetActive(false);
        }
    }
}
