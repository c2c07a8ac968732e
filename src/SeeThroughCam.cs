/*
 * Each frame sweeps a sphere from the camera toward the target and calls MakeSeeThrough on every
 * hit object that carries a SeeThrough component.
 */
using UnityEngine;

public class SeeThroughCam : MonoBehaviour
{
    public Transform target;
    public float seeThroughRadius;
    public LayerMask seeThroughLayerMask;

    public float margin = 0.5f;

    private RaycastHit[] hitResults;

    // Start is called before the first frame update
    private void Start()
    {
        hitResults = new RaycastHit[64];
    }

    // Update is called once per frame
    private void Update()
    {
        Vector3 camPos = transform.position;
        Vector3 targetPos = target.position;
        Vector3 delta = targetPos - camPos;
        Vector3 dir = delta.normalized;
        // The sweep ends seeThroughRadius plus margin before the target; e.g. distance 10, radius
        // 1 and margin 0.5 sweep 8.5, and nothing is swept when the target is that close.
        float distance = delta.magnitude - seeThroughRadius - margin;

        if (distance <= 0f)
        {
            return;
        }

        Ray ray = new Ray(camPos, dir);
        // The reused 64-slot buffer caps how many hits are handled in one frame.
        int hitCount = Physics.SphereCastNonAlloc(ray, seeThroughRadius, hitResults, distance, seeThroughLayerMask);

        for (int i = 0; i < hitCount; i++)
        {
            RaycastHit hit = hitResults[i];

            SeeThrough s = hit.collider.gameObject.GetComponent<SeeThrough>();
            if (s == null)
            {
                continue;
            }

            s.MakeSeeThrough();
        }
    }
}
