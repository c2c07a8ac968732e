/*
 * Serializable pair of keys: one drives an appendage toward its down angle, the other toward its
 * up angle.
 */
using UnityEngine;

[System.Serializable]
public class KeyCodePair
{
    public KeyCode downKeyCode;
    public KeyCode upKeyCode;
}
