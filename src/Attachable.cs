/*
 * Joins a loose limb to a creature. While its trigger overlaps an ATTACHED object and it is not
 * yet attached, it finds the nearest collider in attachLayerMask within 5 units and connects its
 * joint to the touched rigidbody with zero anchors. It then unparents the joint, scatters random
 * decorative prefabs at both ends and enables every Appendage under the joint, recording the
 * attachment collider on root ones. Finally it adds a CreatureMover bump, detaches its children
 * and destroys itself.
 */
using UnityEngine;

public class Attachable : MonoBehaviour
{
    public bool attached = false;
    public LayerMask attachLayerMask;
    public Joint joint;
    public Transform[] gobPrefabs;

    void Start()
    {

    }

    void Update()
    {

    }

    void OnTriggerStay(Collider otherCollider)
    {
        if (attached)
        {
            return;
        }

        if (otherCollider.gameObject.layer == Layers.ATTACHED)
        {
            Vector3 worldPosition = transform.position;
            // The search is centred on this object, radius 5. With no match, attached stays false,
            // so later stay callbacks retry.
            Collider attachTo = PhysicsUtil.FindNearestCollider(worldPosition, 5, attachLayerMask);
            if (attachTo == null)
            {
                Debug.Log("Not nearby attachment collider");
                return;
            }

            // The flag is set first so further stay callbacks before the deferred Destroy return
            // early.
            attached = true;

            Vector3 positionToAttachAt = attachTo.transform.position;

            // With auto-configure off and both anchors at zero, the joint pulls the two pivots
            // together; Appendage.Update also nudges the body closer if the gap exceeds 1 unit.
            joint.autoConfigureConnectedAnchor = false;
            joint.connectedBody = otherCollider.attachedRigidbody;
            if (joint.connectedBody == null)
            {
                Debug.LogWarning("No connected rigidbody found");
            }
            joint.anchor = Vector3.zero;
            joint.connectedAnchor = Vector3.zero;
            joint.transform.SetParent(null);

            // The integer Random.Range excludes its maximum, so this yields 2 or 3 pieces.
            int noiseSprites = Random.Range(2, 4);
            for(int i = 0; i < noiseSprites; i++)
            {
                Transform randomPrefab = gobPrefabs[Random.Range(0, gobPrefabs.Length)];
                Vector3 randomWorldPosition = joint.transform.position;
                randomWorldPosition += Random.insideUnitSphere * 0.25f;
                Quaternion randomRotation = Quaternion.LookRotation(Random.onUnitSphere);
                Transform gob = Instantiate(randomPrefab, randomWorldPosition, randomRotation);
                // Each axis is scaled by 0.8–1.2, then everything by 0.25–0.5; for example, 1.0 ×
                // 0.4 gives 0.4.
                gob.localScale = new Vector3(Random.Range(0.8f, 1.2f), Random.Range(0.8f, 1.2f), Random.Range(0.8f, 1.2f)) * (Random.Range(0.25f, 0.5f));
                gob.parent = joint.transform;
            }

            noiseSprites = Random.Range(2, 4);
            for(int i = 0; i < noiseSprites; i++)
            {
                Transform randomPrefab = gobPrefabs[Random.Range(0, gobPrefabs.Length)];
                Vector3 randomWorldPosition = Vector3.Lerp(positionToAttachAt, attachTo.transform.position, 1);
                randomWorldPosition += Random.insideUnitSphere * 0.25f;
                Quaternion randomRotation = Quaternion.LookRotation(Random.onUnitSphere);
                Transform gob = Instantiate(randomPrefab, randomWorldPosition, randomRotation);
                gob.localScale = new Vector3(Random.Range(0.8f, 1.2f), Random.Range(0.8f, 1.2f), Random.Range(0.8f, 1.2f)) * (Random.Range(0.25f, 0.5f));
                gob.parent = attachTo.transform;
            }

            // includeInactive is true so disabled appendages under the joint are found and
            // switched on.
            Appendage[] appendages = joint.GetComponentsInChildren<Appendage>(true);
            for (int i = 0; i < appendages.Length; i++)
            {
                appendages[i].enabled = true;
                if (appendages[i].isAppendageRoot)
                {
                    appendages[i].attachmentJointCollider = attachTo;
                }
            }

            CreatureMover.AddBump();

            // Children are detached first so they survive this object's Destroy.
            transform.DetachChildren();
            Destroy(gameObject);
        }
    }
}
