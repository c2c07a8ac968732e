/*
 * Fires anyKeyPressedEvent once, on the first frame in which any key, Fire1 or Jump goes down.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnyKeyAction : MonoBehaviour
{
    public UnityEvent anyKeyPressedEvent;
    /// <summary>
    /// Latches after the first press; setting it true beforehand suppresses the event entirely.
    /// </summary>
    public bool pressed = false;

    void Start()
    {

    }

    void Update()
    {
        if (pressed)
        {
            return;
        }
        if (Input.anyKeyDown || Input.GetButtonDown("Fire1") || Input.GetButtonDown("Jump"))
        {
            pressed = true;
            anyKeyPressedEvent.Invoke();
        }
    }
}
