using UnityEngine;

public class RandomInstancedColor : MonoBehaviour
{
    public SharedGradient gradient;

    void Start()
    {

    }
}
