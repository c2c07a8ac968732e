/*
 * Follows a target on physics steps, placing the camera at an offset and angle blended between
 * zoomed-in and zoomed-out presets by the target's smoothed speed. Speed comes from the target's
 * movement since the last step and is raised while geometry sits near a point offset from the
 * target. A smoothed velocity term lets the camera lead the motion, and the final position is
 * eased from the last one. The static instance refers to the follower most recently enabled.
 */
using UnityEngine;

public class FollowCam : MonoBehaviour
{
    public static FollowCam instance = null;

    public Transform target;

    public Vector3 zoomInOffset;
    public Vector3 zoomOutOffset;

    public Vector3 zoomInAngle;
    public Vector3 zoomOutAngle;

    public float velocityLerpRate = 3f;
    public float camPosLerp = 10f;

    public float speedZoomMin = 1f;
    public float speedZoomMax = 1f;

    public float speedMaxRange = 4f;
    public float speedLerpRate = 1f;

    public Vector3 obstructionCheckOffset = new Vector3(0f, 0f, -3f);
    public float obstructionCheckRadius = 1.5f;

    public Vector3 velocityFactor;

    private Vector3 lastVelocity;
    private Vector3 lastPosition;
    private Vector3 lastCamPos;
    public float speedMinRange;

    public bool paused;
    private float lastSpeed;

    public LayerMask checkLayerMask;

    private void OnEnable()
    {
        instance = this;
    }

    private void OnDisable()
    {
        // Clears the static reference only if no other follower has taken it over since.
        if (instance == this)
        {
            instance = null;
        }
    }

    // Start is called before the first frame update
    private void Start()
    {
        lastCamPos = transform.position;

        if (target != null)
        {
            lastPosition = target.position;
        }
    }

    private void FixedUpdate()
    {
        if (target == null)
        {
            return;
        }

        Vector3 targetPos = target.position;

        Vector3 velocity = (targetPos - lastPosition) / Time.deltaTime;
        float speed = velocity.magnitude;

        if (Physics.CheckSphere(targetPos + obstructionCheckOffset, obstructionCheckRadius, checkLayerMask))
        {
            // Adding half of speedMaxRange pushes the zoom toward the outer preset while the check
            // sphere overlaps something.
            speed += speedMaxRange * 0.5f;
        }

        lastSpeed = Mathf.Lerp(lastSpeed, speed, speedLerpRate * Time.deltaTime);
        lastVelocity = Vector3.Lerp(lastVelocity, velocity, velocityLerpRate * Time.deltaTime);

        // level is 0 at speedMinRange and 1 at speedMaxRange, clamped; e.g. min 0, max 4 and a
        // smoothed speed of 1 give 0.25.
        float level = Mathf.InverseLerp(speedMinRange, speedMaxRange, lastSpeed);
        Vector3 posOffset = Vector3.Lerp(zoomInOffset, zoomOutOffset, level);
        
        Vector3 newCamPos = targetPos + (posOffset + Vector3.Scale(lastVelocity, velocityFactor));
        newCamPos = Vector3.Lerp(lastCamPos, newCamPos, Time.deltaTime * camPosLerp);
        
        transform.position = newCamPos;
        transform.rotation = Quaternion.Slerp(Quaternion.Euler(zoomInAngle), Quaternion.Euler(zoomOutAngle), level);

        // These values become the starting point for the velocity and easing on the next step.
        lastPosition = targetPos;
        lastCamPos = newCamPos;
    }

    public void SetTarget(Transform newTarget)
    {
        target = newTarget;

        if (target != null)
        {
            lastPosition = target.position;
        }
    }
}
