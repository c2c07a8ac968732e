/*
 * Eases a single blend shape weight toward random targets in [minValue, maxValue]. Each interval
 * picks a target and moves there over a random duration with SmoothStep, then holds until a random
 * pause has passed. The weight is value times 100, so the default 0..1 range maps to weights
 * 0..100.
 */
using UnityEngine;
using SWS;

public class RandomBlendshapeSingle : MonoBehaviour
{

    // How many seconds in each interval?
    public float minInterval = 1;
    public float maxInterval = 4;
    private float intervalDuration = 1;

    public int blendShapeIndex;
    public float minValue;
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

    void FixedUpdate()
    {
        if (Time.time > nextIntervalTime)
        {
            // Starting from the current value rather than the previous target keeps the curve
            // continuous when a new interval begins.
            source = value;
            target = Mathf.Lerp(minValue, maxValue, Random.value);
            startTime = Time.time; // Hack
            intervalDuration = Random.Range(minInterval, maxInterval) + 0.01f;
            nextTime = (startTime + intervalDuration);
            nextIntervalTime = nextTime + Random.Range(minTimeBetweenInterval, maxTimeBetweenInterval);
        }

        var t = (Time.time - startTime) / intervalDuration;
        t = Mathf.SmoothStep(0, 1, t);

        value = Mathf.Lerp(source, target, t);

        skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, value * 100);
    }
}
