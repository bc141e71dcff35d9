using UnityEngine;

/// <summary>
/// Creates an instance of its prefab under itself: when it wakes, unless automatic creation is
/// disabled, else when the instance is first asked for.
/// </summary>
public class Instantiator2 : MonoBehaviour
{
	public GameObject prefab;

	private bool disableAutomaticInstanceCreation;
	private GameObject instance;

	public bool DisableAutomaticInstanceCreation
	{
		get { return disableAutomaticInstanceCreation; }
		set { disableAutomaticInstanceCreation = value; }
	}

	private void Awake()
	{
		if (!disableAutomaticInstanceCreation)
		{
			CreateInstance();
		}
	}

	private void CreateInstance()
	{
		if (instance == null)
		{
			instance = (GameObject)Instantiate(prefab);
			instance.transform.parent = transform;
			instance.transform.localPosition = Vector3.zero;
			instance.transform.localScale = Vector3.one;
		}
	}

	public T GetInstanceAs<T>()
	{
		CreateInstance();
		return instance.GetComponent<T>();
	}
}
