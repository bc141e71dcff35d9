using UnityEngine;

/// <summary>
/// The scene object holding the missions.
/// </summary>
public class MissionDatabase : MonoBehaviour
{
}
