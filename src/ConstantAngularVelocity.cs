/*
 * Overwrites the rigidbody's angular velocity every physics step, cancelling any spin from
 * collisions.
 */
using UnityEngine;

public class ConstantAngularVelocity : MonoBehaviour
{
    public Rigidbody rb;
    public Vector3 angularVelocity;

    void Start()
    {

    }

    void FixedUpdate()
    {
        rb.angularVelocity = angularVelocity;
    }
}
