/*
 * Animator state behaviour that drives a move float with a sine wave whose phase advances with a
 * speed float. The parameter names are hashed on state entry. On each state update it reads speed
 * and the accumulated time from the animator, advances the time, and writes back the damped sine
 * and the new time.
 */
using UnityEngine;

public class SinusoidalSpeedBehaviour : StateMachineBehaviour
{
    private const float twoPi = 2.0f * Mathf.PI;
    private int speedHash = -1;
    public string speedParameter;

    private int moveHash = -1;
    public string moveParameter;

    private int timeHash = -1;
    public string timeParameter;

    // The time offset for sampling the sine.
    public float timeOffset;

    // Speed offset.
    public float speedOffset;

    // The frequency multiplier for the sine.
    public float frequencyMultiplier = 1.0f;

    // The magnitude multiplier for the sine.
    public float magnitudeMultiplier = 1.0f;

    // The damp time to use when setting the 'Move' float.
    public float dampTime;

    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        speedHash = (speedParameter == null ? -1 : Animator.StringToHash(speedParameter));
        moveHash = (moveParameter == null ? -1 : Animator.StringToHash(moveParameter));
        timeHash = (timeParameter == null ? -1 : Animator.StringToHash(timeParameter));
    }

    // OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        float speed = animator.GetFloat(speedHash) /* m/s */;
        float t = animator.GetFloat(timeHash) /* s */;
        // The phase advances faster at higher speed; e.g. speed 2, speedOffset 0 and deltaTime
        // 0.02 grow t by 0.04 per update.
        t += (speed + speedOffset) * Time.deltaTime;
        // With frequencyMultiplier 1 the sine completes one cycle each time t grows by 1; e.g. t +
        // timeOffset = 0.25 gives magnitudeMultiplier.
        float v = magnitudeMultiplier * Mathf.Sin(((t + timeOffset) * frequencyMultiplier) * twoPi);
        animator.SetFloat(moveHash, v, dampTime, Time.deltaTime);
        // Storing t back in the animator lets the next update continue from this phase.
        animator.SetFloat(timeHash, t);
    }
}
