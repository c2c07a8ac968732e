/*
 * An obstacle between the camera and its target. SeeThroughCam calls MakeSeeThrough in each frame
 * its sweep hits the object; the renderer then shows the see-through material, and the object's own
 * material is back in the first frame without a hit.
 */
using UnityEngine;

public class SeeThrough : MonoBehaviour
{
    public Material seeThroughMaterial;
    Renderer myRenderer;
    Material ownMaterial;
    int lastHitFrame = -1;

    void Awake()
    {
        myRenderer = GetComponent<Renderer>();
        ownMaterial = myRenderer.sharedMaterial;
    }

    public void MakeSeeThrough()
    {
        lastHitFrame = Time.frameCount;
        myRenderer.sharedMaterial = seeThroughMaterial;
    }

    void LateUpdate()
    {
        if (lastHitFrame >= 0 && lastHitFrame < Time.frameCount)
        {
            lastHitFrame = -1;
            myRenderer.sharedMaterial = ownMaterial;
        }
    }
}
