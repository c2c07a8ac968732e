/*
 * Gives this renderer a random colour from the shared gradient through a MaterialPropertyBlock,
 * setting _Color per object without creating a material.
 */
using UnityEngine;

public class RandomInstancedColor : MonoBehaviour
{
    public SharedGradient gradient;

    void Start()
    {
        MaterialPropertyBlock properties = new MaterialPropertyBlock();
        properties.SetColor("_Color", gradient.randomColor);
        GetComponent<Renderer>().SetPropertyBlock(properties);
    }
}
