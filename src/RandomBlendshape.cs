/*
 * Drives a pair of opposing blend shapes from one value that eases toward random targets. Each
 * interval picks a target in [minValue, maxValue] and eases to it over a random duration with
 * SmoothStep, then holds until a random pause ends. Negative values weight the low shape and
 * non-negative values weight the main shape, scaled by 100.
 */
using UnityEngine;

public class RandomBlendshape : MonoBehaviour
{

    // How many seconds in each interval?
    public float minInterval = 1;
    public float maxInterval = 4;
    private float intervalDuration = 1;

    public int blendShapeIndex = 1;
    public int lowBlendShapeIndex;

    public float minValue = -1;
    public float maxValue = 1;

    private float nextTime;
    private float startTime;
    private float target;
    private float source;

    public float value;

    public float minTimeBetweenInterval;
    public float maxTimeBetweenInterval;
    private float nextIntervalTime;


    private SkinnedMeshRenderer skinnedMeshRenderer;

    // Use this for initialization
    void Start()
    {
        skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time > nextIntervalTime)
        {
            source = value;
            target = Mathf.Lerp(minValue, maxValue, Random.value);
            startTime = Time.time; // Hack
            // The added 0.01 keeps the divisor below nonzero even when minInterval and maxInterval
            // are both 0.
            intervalDuration = Random.Range(minInterval, maxInterval) + 0.01f;
            nextTime = (startTime + intervalDuration);
            nextIntervalTime = nextTime + Random.Range(minTimeBetweenInterval, maxTimeBetweenInterval);
        }

        var t = (Time.time - startTime) / intervalDuration;
        // SmoothStep clamps t to 0..1, so once the easing time has passed, value stays at target
        // until the next interval begins.
        t = Mathf.SmoothStep(0, 1, t);

        value = Mathf.Lerp(source, target, t);

        // Only one shape is weighted at a time; e.g. value -0.3 gives the low shape 30 and the
        // main shape 0.
        if (value < 0)
        {
            skinnedMeshRenderer.SetBlendShapeWeight(lowBlendShapeIndex, -value * 100);
            skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, 0);
        }
        if (value >= 0)
        {
            skinnedMeshRenderer.SetBlendShapeWeight(lowBlendShapeIndex, 0);
            skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, value * 100);
        }
    }
}
