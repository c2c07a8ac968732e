/*
 * Damages creature parts while swinging. Trigger enter and stay both run OnTrigger, which does
 * nothing once Time.time passes axeEffectiveUntil, set by Scientist when it attacks. Hits on
 * ATTACHED objects emit splatter and drain hp from the appendage root; at zero the root is hidden,
 * disabled and destroyed, a bump is dropped and a new limb is spawned. Hits on ATTACHMENT_JOINT
 * objects destroy them outright.
 */
using UnityEngine;

public class Axe : MonoBehaviour
{
    public float axeEffectiveUntil = 0;
    public ParticleSystem splat;
    float splatPool = 0;

    void Start()
    {

    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider c)
    {
        OnTrigger(c);
    }

    void OnTriggerStay(Collider c)
    {
        OnTrigger(c);
    }

    void OnTrigger(Collider c)
    {
        if (Time.time > axeEffectiveUntil)
        {
            return;
        }

        GameObject cGob = c.gameObject;
        // Resolving to the rigidbody's object makes a child collider count as a hit on the body
        // that owns it.
        var attachedRb = c.attachedRigidbody;
        if (attachedRb != null)
        {
            cGob = attachedRb.gameObject;
        }

        Debug.Log("hit: " + cGob.name);

        int layer = cGob.layer;

        if (layer == Layers.ATTACHED)
        {
            // Splatter builds up at 100 particles per second and is emitted once at least one is
            // due; a 0.02 s frame adds 2, while a 0.005 s frame carries 0.5 over to the next hit.
            splatPool += Time.deltaTime * 100;
            if (splatPool >= 1)
            {
                splat.Emit(Mathf.CeilToInt(splatPool));
                splatPool = 0;
            }

            Appendage appendage = cGob.GetComponent<Appendage>();
            if (appendage != null)
            {
                if (!appendage.isAppendageRoot && appendage.appendageRoot != null)
                {
                    appendage = appendage.appendageRoot;
                }

                if (appendage.isAppendageRoot)
                {
                    // Drains 5 hp per second of contact, so the default 3 hp lasts 0.6 s.
                    appendage.hp -= 5 * Time.deltaTime;
                    // The enabled check runs the death branch once, because Destroy is deferred
                    // and later hits in the same frame still find the component.
                    if (appendage.hp <= 0 && appendage.enabled)
                    {
						appendage.HideRenderers();
                        appendage.enabled = false;
						CreatureMover.DropBump();
						Destroy(appendage.gameObject);
						splat.Emit(200);
                        LevelController.instance.RespawnLimb();
                    }
                }
            }

        }
        else if (layer == Layers.ATTACHMENT_JOINT)
        {
            Debug.Log("Destroying: " + cGob.name);
            Destroy(cGob);
        }
    }
}
