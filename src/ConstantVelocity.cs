/*
 * Moves the transform directly by velocity per second each physics step, without going through any
 * Rigidbody.
 */
using UnityEngine;

public class ConstantVelocity : MonoBehaviour
{
    public Vector3 velocity;

    void Start()
    {

    }

    void FixedUpdate()
    {
        transform.position += velocity * Time.deltaTime;
    }

    void Update()
    {
        
    }
}
