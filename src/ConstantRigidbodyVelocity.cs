/*
 * Sets the Rigidbody's velocity to a fixed vector every physics step; with ignoreUpDown, the
 * current vertical speed is kept so gravity still acts.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ConstantRigidbodyVelocity : MonoBehaviour
{
    public Vector3 velocity;
    Rigidbody rb;
    public bool ignoreUpDown;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        rb.velocity = ignoreUpDown ? new Vector3(velocity.x, rb.velocity.y, velocity.z) : velocity;
    }

    void Update()
    {
        
    }
}
