/*
 * Spins the object about its local axis at angularSpeed degrees per second on each physics step.
 */
using UnityEngine;
using SWS;

public class Rotator : MonoBehaviour
{
    public Vector3 localAxis;
    public float angularSpeed = 1;
    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        transform.Rotate(localAxis, angularSpeed * Time.deltaTime, Space.Self);
    }
}
