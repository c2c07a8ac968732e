using UnityEngine;
using SWS;

/// <summary>
/// Travels its waypoints in turn at speed, taking the next one (wrapping to the first) once within
/// closeEnough of the one it heads for.
/// </summary>
public class WPTravelTrigger : MonoBehaviour
{
    public Transform[] wps;
    public float speed;
    public int nextIndex;
    public float closeEnough = 1;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Vector3 wp = wps[nextIndex].position;
        transform.position = Vector3.MoveTowards(transform.position, wp, speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, wp) <= closeEnough)
        {
            nextIndex = (nextIndex + 1) % wps.Length;
        }
    }
}
