/*
 * Two geometric helpers: one picks the closest collider found in a sphere, the other drops a
 * vector's height.
 */
using UnityEngine;

public class PhysicsUtil
{
    /// <summary>
    /// Distance is taken to each collider's transform position, not its surface. The strict test
    /// keeps the first of equal distances, and with no hit the result is null.
    /// </summary>
    public static Collider FindNearestCollider(Vector3 position, float radius, LayerMask layerMask)
    {
        Collider[] colliders = Physics.OverlapSphere(position, radius, layerMask);
        Collider nearest = null;
        float nearestDistance = float.MaxValue;
        for (int i = 0; i < colliders.Length; i++)
        {
            float distance = Vector3.Distance(colliders[i].transform.position, position);
            if (distance < nearestDistance)
            {
                nearest = colliders[i];
                nearestDistance = distance;
            }
        }
        return nearest;
    }

    /// <summary>
    /// The vector arrives as a copy, so the caller's own value keeps its y.
    /// </summary>
    public static Vector3 FlattenY(Vector3 vector)
    {
        vector.y = 0;
        return vector;
    }
}
