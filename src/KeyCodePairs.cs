/*
 * Asset handing out key pairs in round-robin order. GetNextKeyCodePair returns the pair at the
 * cursor and advances it, and ResetNextKeyCodePair rewinds to the start.
 */
using UnityEngine;

[CreateAssetMenu]
public class KeyCodePairs : ScriptableObject
{
    public KeyCodePair[] keyCodePairs;
    public int nextKeyCodePairIndex;

    public KeyCodePair GetNextKeyCodePair()
    {
        KeyCodePair result = keyCodePairs[nextKeyCodePairIndex];
        // Wraps around; with three pairs, index 2 advances to 0.
        nextKeyCodePairIndex = (nextKeyCodePairIndex + 1) % keyCodePairs.Length;
        return result;
    }

    public void ResetNextKeyCodePair()
    {
        nextKeyCodePairIndex = 0;
    }
}
