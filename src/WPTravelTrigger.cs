using UnityEngine;
using SWS;

/// <summary>
/// Holds waypoints, speed, a next index and a closeness distance as inspector data; its lifecycle
/// methods are empty.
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
        
    }
}
