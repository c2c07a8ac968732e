/*
 * Each physics step, sets this object's world rotation to equal source's.
 */
using UnityEngine;

public class CopyRotation : MonoBehaviour
{
    public Transform source;

    void Start()
    {

    }

    void FixedUpdate()
    {
        transform.rotation = source.rotation;
    }
}
