/*
 * Slides this transform toward target on the horizontal plane at speed units per second, stopping
 * while within minDistance.
 */
using UnityEngine;

public class ConstantMoveTowardsTarget : MonoBehaviour
{
    public Transform target;
    public float speed = 3;
    public float minDistance = 10;

    void Start()
    {

    }

    void Update()
    {
    }

    public void FixedUpdate()
    {
        Vector3 toTarget = target.position - transform.position;
        // Height is dropped so vertical separation neither counts toward the distance nor produces
        // vertical motion.
        toTarget.y = 0;
        float distance = toTarget.magnitude;
        if (distance > minDistance)
        {
            Vector3 dir = toTarget.normalized;
            transform.position += dir * speed * Time.deltaTime;
        }
    }
}
