/*
 * Drives a jointed limb. In FixedUpdate it eases the HingeJoint spring target toward downAngle or
 * upAngle while the assigned key is held, and in Update it spawns an on-screen label and pulls the
 * body toward its connected anchor when they drift apart. A root appendage gathers every Appendage
 * beneath it at Start, points them back at itself, sorts children onto layers and unparents every
 * joint-bearing object. Key pairs come from a shared KeyCodePairs asset, one pair per hierarchy.
 * Destroying a root destroys its children, and destroying a non-root destroys its root.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Joint))]
public class Appendage : MonoBehaviour
{
    /// <summary>
    /// Counts enabled appendages across all instances; when it is zero, the next enable rewinds the
    /// shared key-pair cursor.
    /// </summary>
    static int instanceCount = 0;
    /// <summary>
    /// Scratch list reused by SetChildrenToAttachedLayer so it does not allocate a new list on each
    /// call.
    /// </summary>
    static List<Transform> transformsList = new List<Transform>();
    public float downAngle = -90f;
    public float upAngle = 90f;
    public float turnSpeed = 360f;
    public float pressedStrengthMultiplier = 100f;
    public KeyCode downKey = KeyCode.A;
    public KeyCode upKey = KeyCode.S;
    public bool keyCodesAssigned = false;
    public float hp = 3;
    public bool attached = true;
    public bool lastDirectionDown = true;
    public string labelCanvasName = "LabelCanvas";

    HingeJoint hingeJoint;
    FixedJoint fixedJoint;
    /// <summary>
    /// Spring strength read from the hinge at Start; FixedUpdate rebuilds each step's strength from
    /// this value.
    /// </summary>
    float initialSpringStrength;

    public KeyCodePairs keyCodePairs;
    public AppendageLabel appendageLabelPrefab;
    private AppendageLabel appendageLabel;

    public bool isAppendageRoot = false;

    public Collider attachmentJointCollider;
    public Appendage appendageRoot;
    public Appendage[] childAppendages;

	Renderer[] renderers;
    bool destroyInProgress = false;

    private void OnEnable()
    {
        // OnEnable runs before Start, so the rewind happens before any key assignment. The first
        // appendage enabled after all others were disabled starts again at pair 0.
        if (instanceCount == 0)
        {
            keyCodePairs.ResetNextKeyCodePair();
        }
        instanceCount++;

        if (appendageLabel != null)
        {
            appendageLabel.enabled = true;
        }
    }

    private void OnDisable()
    {
        instanceCount--;

        if (appendageLabel != null)
        {
            appendageLabel.enabled = false;
        }
    }

    private void OnDestroy()
    {
        if (appendageLabel != null)
        {
            Destroy(appendageLabel.gameObject);
            appendageLabel = null;
        }

        // destroyInProgress keeps the root from re-entering this loop when its children's
        // OnDestroy destroys the root again.
        if (isAppendageRoot && !destroyInProgress)
        {
            destroyInProgress = true;
            // childAppendages comes from GetComponentsInChildren and so includes the root itself,
            // which the loop skips.
            for (int i = 0; i < childAppendages.Length; i++)
            {
                Appendage appendage = childAppendages[i];
                if (appendage != this && appendage != null)
                {
                    Destroy(appendage.gameObject);
                    childAppendages[i] = null;
                }
            }
        }
        else if (!isAppendageRoot && appendageRoot != null)
        {
            // Losing any non-root limb destroys the whole creature through its root, whose own
            // OnDestroy then clears the rest.
            Destroy(appendageRoot.gameObject);
            appendageRoot = null;
        }
    }

    void Start()
    {
        if (hingeJoint == null)
        {
            hingeJoint = GetComponent<HingeJoint>();
            if (hingeJoint != null)
            {
                // The spring is forced on because FixedUpdate steers the limb only through
                // spring.targetPosition.
                hingeJoint.useSpring = true;
                initialSpringStrength = hingeJoint.spring.spring;
            }
        }
        if (fixedJoint == null)
        {
            fixedJoint = GetComponent<FixedJoint>();
        }

        // The first appendage in a hierarchy to start without keys takes the next pair, both for
        // itself and for every appendage beneath it.
        if (!keyCodesAssigned)
        {
            AssignKeyCodesIfNeeded();
        }

        if (isAppendageRoot)
        {
            childAppendages = GetComponentsInChildren<Appendage>();
            for (int i = 0; i < childAppendages.Length; i++)
            {
                childAppendages[i].appendageRoot = this;
            }

			// Renderers are gathered before RemoveChildJoints unparents objects, so HideRenderers
			// still reaches the detached ones.
			renderers = GetComponentsInChildren<Renderer>();

            SetChildrenToAttachedLayer();
            // This runs last because unparenting takes objects out of the hierarchy that the
            // earlier GetComponentsInChildren calls rely on.
            RemoveChildJoints();
        }
    }

	/// <summary>
	/// Uses the renderer list gathered in the root's Start.
	/// </summary>
	public void HideRenderers()
	{
		for(int i = 0; i < renderers.Length; i++)
		{
			renderers[i].enabled = false;
		}
	}

    void SetChildrenToAttachedLayer()
    {
        transformsList.Clear();
        GetComponentsInChildren<Transform>(transformsList);
        for (int i = 0; i < transformsList.Count; i++)
        {
            GameObject childGob = transformsList[i].gameObject;
            // Objects carrying AttachmentJoint go to the ATTACHMENT_JOINT layer and all others to
            // ATTACHED; Axe and Attachable branch on these layers.
            childGob.layer = childGob.GetComponent<AttachmentJoint>() == null ? Layers.ATTACHED : Layers.ATTACHMENT_JOINT;
        }
    }

    void RemoveChildJoints()
    {
        // This includes the root's own Joint, required by the attribute, so the root is unparented
        // as well.
        Joint[] joints = GetComponentsInChildren<Joint>();
        for (int i = 0; i < joints.Length; i++)
        {
            joints[i].transform.SetParent(null);
        }
    }

    void AssignKeyCodesIfNeeded()
    {
        if (keyCodesAssigned)
        {
            return;
        }
        keyCodesAssigned = true;

        // Advances the shared cursor, wrapping around; with three pairs, the fourth hierarchy to
        // ask gets pair 0 again.
        KeyCodePair keyCodePair = keyCodePairs.GetNextKeyCodePair();

        Appendage[] appendages = GetComponentsInChildren<Appendage>();
        for (int i = 0; i < appendages.Length; i++)
        {
            appendages[i].keyCodesAssigned = true;
            appendages[i].downKey = keyCodePair.downKeyCode;
            appendages[i].upKey = keyCodePair.upKeyCode;
        }
    }

    void FixedUpdate()
    {
        if (hingeJoint == null)
        {
            return;
        }

        JointSpring spring = hingeJoint.spring;
        float targetAngle = spring.targetPosition;
        float newTargetAngle = targetAngle;
        // Strength is reset every step so the held multiplier never compounds. For example, an
        // initial value of 5 gives 50 when idle and 5000 while a key is held, with the default
        // multiplier of 100.
        spring.spring = initialSpringStrength * 10;

        // If both keys are held, the down key wins.
        if (Input.GetKey(downKey))
        {
            newTargetAngle = downAngle;
            lastDirectionDown = true;
            spring.spring *= pressedStrengthMultiplier;
        }
        else if (Input.GetKey(upKey))
        {
            newTargetAngle = upAngle;
            lastDirectionDown = false;
            spring.spring *= pressedStrengthMultiplier;
        }

        // MoveTowards steps the target by turnSpeed·deltaTime·3 degrees. With 360 and a 0.02 s
        // physics step that is 21.6° per step, so a full swing from -90 to 90 takes 9 steps.
        targetAngle = Mathf.MoveTowards(targetAngle, newTargetAngle, turnSpeed * Time.deltaTime * 3);
        spring.targetPosition = targetAngle;
        hingeJoint.spring = spring;
    }

    void Update()
    {
        // The label is created lazily and parented under the Cached object named labelCanvasName;
        // if no such object is registered, the label stays at the scene root.
        if (appendageLabelPrefab != null && appendageLabel == null)
        {
            appendageLabel = Instantiate(appendageLabelPrefab);
            appendageLabel.appendage = this;
            appendageLabel.transform.SetParent(Cached.FindTransform(labelCanvasName));
        }

        // Once both joints are gone the appendage disables itself and destroys its object, and
        // OnDestroy then removes its root or children too.
        if (hingeJoint == null && fixedJoint == null)
        {
            enabled = false;
            Destroy(gameObject);
            return;
        }

        // The hinge is preferred when present; otherwise the fixed joint's anchors are used.
        Joint joint = hingeJoint;
        if (hingeJoint == null)
        {
            joint = fixedJoint;
        }

        if (joint.connectedBody != null)
        {
            Vector3 worldAnchor = joint.transform.TransformPoint(joint.anchor);
            Vector3 worldConnectedAnchor = joint.connectedBody.transform.TransformPoint(joint.connectedAnchor);
            Vector3 toConnectedAnchor = worldConnectedAnchor - worldAnchor;
            float mag = toConnectedAnchor.magnitude;
            // When the anchors are more than 1 unit apart, the transform is moved directly toward
            // the connected anchor at 1 unit per second. At 3 units apart and 60 fps, that is
            // about 0.017 units per frame.
            if (mag > 1)
            {
                Vector3 dir = toConnectedAnchor.normalized;
                transform.position += dir * Time.deltaTime;
            }
        }
    }
}
