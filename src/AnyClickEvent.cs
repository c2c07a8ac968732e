/*
 * Invokes clickEvent on every frame in which the Fire1 button goes down, with no other filtering.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnyClickEvent : MonoBehaviour
{
    public UnityEvent clickEvent;

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            clickEvent.Invoke();
        }
    }
}
