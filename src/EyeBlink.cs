/*
 * Blinks by swapping the renderer's shared material between an open and a closed one on a random
 * schedule. Each cycle shows the open material for a random interval, then the closed material for
 * blinkDuration seconds, and Update schedules the next cycle once that window has passed.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class EyeBlink : MonoBehaviour
{
    //
    // To use:
    // Attach to the eyes (slapped into the head so it applies to each eye). The renderer is the only thing manipulated.
    // Slot two materials into the slots - one has it's eyes open, the other has it's eye closed.

    public Material openMaterial;
    public Material closedMaterial;
    Renderer myRenderer;
    public float minIntervalBetween;
    public float maxIntervalBetween;
    float nextBlinkStartTime;
    float nextBlinkEndTime;
    public float blinkDuration;

    void Awake()
    {
        myRenderer = GetComponent<Renderer>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // On the first frame both times are 0, so this fires at once and schedules the first
        // blink; e.g. an interval of 3 and a duration of 0.2 at time 10 keeps the eye closed from
        // 13 to 13.2.
        if (Time.time > nextBlinkEndTime)
        {
            // Calculate the next time to blink the eye
            nextBlinkStartTime = Time.time + Random.Range(minIntervalBetween, maxIntervalBetween);
            nextBlinkEndTime = nextBlinkStartTime + blinkDuration;

            // start with eye open
            myRenderer.sharedMaterial = openMaterial;
        }

        if (Time.time > nextBlinkStartTime)
        {
            // switch to closed eye state
            myRenderer.sharedMaterial = closedMaterial;
        }
    }
}
