/*
 * Marker component with a usesLeft counter; Appendage puts objects carrying it on the
 * ATTACHMENT_JOINT layer.
 */
using UnityEngine;

public class AttachmentJoint : MonoBehaviour
{
    public int usesLeft = 1;

    void Start()
    {

    }

    void Update()
    {

    }
}
