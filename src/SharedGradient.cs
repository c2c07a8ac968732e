/*
 * Asset wrapping a Gradient; randomColor samples it at a uniformly random point between 0 and 1.
 */
using UnityEngine;

[CreateAssetMenu]
public class SharedGradient : ScriptableObject
{
    public Gradient gradient;

    public Color randomColor
    {
        get
        {
            return gradient.Evaluate(Random.value);
        }
    }
}
