/*
 * Enemy that hunts and axes creature parts. Each physics step, off cooldown, it checks for targets
 * within 1.5 units of a point one unit above itself, then triggers the attack animation and arms
 * the axe for 1 s with a 2 s cooldown. Once a second it rescans for the nearest target within 10
 * units. While it has one, it walks toward it on the horizontal plane and turns smoothly to face
 * it.
 */
using UnityEngine;

public class Scientist : MonoBehaviour
{
    public Animator anim;
    public Axe axe;
    public float hp = 10;
    float nextAttackTime;
    public LayerMask attackLayerMask;
    public float speed = 1;
    public Rigidbody rb;

    Collider victim;
    float nextScanTime = 0;

    void Start()
    {

    }

    Collider[] physicsResults = new Collider[1];

    void FixedUpdate()
    {
        if (Time.time > nextAttackTime)
        {
            if (Physics.CheckSphere(transform.position + Vector3.up, 1.5f, attackLayerMask))
            {
                nextAttackTime = Time.time + 2;
                anim.SetTrigger("attack");
                axe.axeEffectiveUntil = Time.time + 1;
            }
        }
        if (Time.time > nextScanTime)
        {
            // The cached target is refreshed only once per second and may be null between scans.
            victim = PhysicsUtil.FindNearestCollider(transform.position + Vector3.up, 10, attackLayerMask);
            nextScanTime = Time.time + 1;
        }
        if (victim != null)
        {
            // Both heights are made equal so the direction is purely horizontal.
            Vector3 toVictim = victim.transform.position;
            toVictim.y = transform.position.y;
            toVictim = toVictim - transform.position;
            toVictim.y = 0;
            Vector3 toVictimDir = toVictim.normalized;

            // Steering is updated only off cooldown; during the two seconds after an attack, the
            // last velocity is left as it was.
            if (Time.time > nextAttackTime)
            {
                Vector3 newRbVelocity = toVictimDir * speed;
                // Keeps the vertical speed so gravity still acts.
                newRbVelocity.y = rb.velocity.y;
                rb.velocity = newRbVelocity;
            }

            Quaternion toVictimRotation = Quaternion.LookRotation(toVictimDir);
            // Turns a fraction of the remaining angle each step; at 0.02 s that is 10 percent.
            rb.rotation = Quaternion.Slerp(rb.rotation, toVictimRotation, Time.deltaTime * 5);
        }
    }
}
