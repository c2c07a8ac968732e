/*
 * Each frame, copies one Animator float parameter straight into a single blend shape weight of the
 * skinned mesh, looking the parameter up by a hash cached once in Start.
 */
using UnityEngine;
using SWS;

public class CopyParamToBlendshape : MonoBehaviour
{
    public Animator anim;
    public SkinnedMeshRenderer skinnedMeshRenderer;
    private int parameterHash = -1;
    public string parameterName;
    public int blendShapeIndex;
    // Use this for initialization
    void Start()
    {
        parameterHash = Animator.StringToHash(parameterName);
    }

    // Update is called once per frame
    void Update()
    {
        skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, anim.GetFloat(parameterHash));
    }
}
