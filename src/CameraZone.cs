/*
 * Defines a trigger volume that gives the GameCamera a height while a collider is inside it. On
 * trigger entry the zone registers under its instance ID with WorldCameraPosition. On trigger
 * exit, or when the game is exited, that entry is removed. The height is cameraPosition taken as a
 * fraction between the bottom and top of the bounds, plus the zone's world y. Load reads the
 * bounds and then that fraction.
 */
using UnityEngine;

public class CameraZone : GameElementTraits
{
    public Boundable boundable;
    public Transform Pivot;

    private float cameraPosition;

    private GameCamera gameCamera;

    protected override void GameEntered(Game game, int moduleIndex)
    {
        // Every handler below dereferences gameCamera, so GameEntered must run first.
        gameCamera = game.gameCamera;
    }

    public override void GameExited(Game game)
    {
        gameCamera.RemoveZone(GetInstanceID());
    }

    private void DrawLine()
    {
        float y = WorldCameraPosition;

        Vector3 origin = transform.position;
        Gizmos.DrawLine(new Vector3(origin.x + boundable.Bounds.min.x, y, origin.z + boundable.Bounds.center.z), 
                        new Vector3(origin.x + boundable.Bounds.max.x, y, origin.z + boundable.Bounds.center.z));
    }

    public override void HandleDrawGizmo()
    {
        boundable.DrawGizmos();

        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = new Color(1, 0, 0, 0.06f);
        Gizmos.DrawCube(boundable.Bounds.center, boundable.Bounds.size);
        Gizmos.matrix = Matrix4x4.identity;

        DrawLine();
    }

    public override void HandleDrawGizmoSelected()
    {
        boundable.DrawGizmosSelected();
        DrawLine();
    }

    /// <summary>
    /// Unclamped: t = 1.5 with s = 0 and d = 10 gives 15.
    /// </summary>
    public float Lerp(float s, float d, float t)
    {
        return s + (d - s) * t;
    }

    public override void Load(SerializerHelper serializer)
    {
        // Reads the bounds before the fraction; the serializer order must match.
        boundable.Bounds = serializer.LoadBounds();
        cameraPosition = serializer.LoadFloat();
    }

    void OnTriggerEnter(Collider collider)
    {
        // Any collider counts. The height is computed at entry, so later changes to the zone reach
        // the camera only on the next entry.
        gameCamera.AddZone(GetInstanceID(), WorldCameraPosition);
    }

    void OnTriggerExit(Collider collider)
    {
        gameCamera.RemoveZone(GetInstanceID());
    }

    public override void PrefabCreated()
    {
        Refresh();
    }

    void Refresh()
    {
        Vector3 center = boundable.Bounds.center;
        // The pivot is placed at the centre of the bounds and scaled to their size.
        Pivot.transform.localPosition = center;
        Pivot.localScale = boundable.Bounds.size;
    }

    [ShowInPrefab(true)]
    public float CameraPosition
    {
        get
        {
            return cameraPosition;
        }
        set
        {
            cameraPosition = value;
        }
    }

    public float WorldCameraPosition
    {
        get
        {
            Vector3 position = transform.position;
            // Bounds from y -2 to 8 with cameraPosition 0.5 on a zone at y 10 give 10 + (-2 + 10 ×
            // 0.5) = 13.
            return position.y + Lerp(boundable.Bounds.min.y, boundable.Bounds.max.y, cameraPosition);
        }
    }

    public override bool ShouldSpawn(ref Vector2 minMax, float position)
    {
        return true;
    }
}
