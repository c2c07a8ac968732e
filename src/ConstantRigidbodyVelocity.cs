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
        rb.velocity = velocity;
    }

    void Update()
    {
        
    }
}
