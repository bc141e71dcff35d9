/*
 * Marks a camera location in a level. It always spawns and only draws editor gizmos: a faint unit
 * cube and three yellow axis lines through its position.
 */
using UnityEngine;
using Fibers;

public class CameraLocation : GameElementTraits
{
    public override void HandleDrawGizmo()
    {
        Bounds b = new Bounds(Vector3.zero, Vector3.one);

        Gizmos.color = new Color(0, 0, 0, 0.2f);
        Gizmos.DrawCube(transform.position, b.size);

        Vector3 center = transform.position;

        Vector3 size = new Vector3(5, 5, 5);

        Gizmos.color = new Color(1, 1, 0, 0.3f);
        Gizmos.DrawLine(center + new Vector3(0, -size.y, 0), center + new Vector3(0, size.y, 0));
        // Each line spans 5 units on each side of the centre; the x line reads size.y, which
        // matches because all components are 5.
        Gizmos.DrawLine(center + new Vector3(-size.y, 0, 0), center + new Vector3(size.y, 0, 0));
        Gizmos.DrawLine(center + new Vector3(0, 0, -size.z), center + new Vector3(0, 0, size.z));
    }

    /// <summary>
    /// Draws the same shape as the unselected gizmo, with the axis lines at 0.8 alpha instead of
    /// 0.3.
    /// </summary>
    public override void HandleDrawGizmoSelected()
    {
        Bounds b = new Bounds(Vector3.zero, Vector3.one);

        Gizmos.color = new Color(0, 0, 0, 0.2f);
        Gizmos.DrawCube(transform.position, b.size);

        Vector3 center = transform.position;

        Vector3 size = new Vector3(5, 5, 5);

        Gizmos.color = new Color(1, 1, 0, 0.8f);
        Gizmos.DrawLine(center + new Vector3(0, -size.y, 0), center + new Vector3(0, size.y, 0));
        Gizmos.DrawLine(center + new Vector3(-size.y, 0, 0), center + new Vector3(size.y, 0, 0));
        Gizmos.DrawLine(center + new Vector3(0, 0, -size.z), center + new Vector3(0, 0, size.z));
    }

    /// <summary>
    /// Ignores minMax and position and always spawns.
    /// </summary>
    public override bool ShouldSpawn(ref Vector2 minMax, float position)
    {
        return true;
    }
}
