/*
 * Switches groups of objects on or off and fires inspector-wired events when its public
 * OnTriggerEnter or OnTriggerExit method runs. Both methods take the same steps in the same order:
 * activate the listed objects, deactivate the listed objects, then invoke the event.
 */
using UnityEngine;
using UnityEngine.Events;

public class ActivatorTrigger : MonoBehaviour
{
    public GameObject[] activationsOnEnter;
    public GameObject[] deactivationsOnEnter;
    [SerializeField] public UnityEvent eventsOnEnter;

    public GameObject[] activationsOnExit;
    public GameObject[] deactivationsOnExit;
    [SerializeField] public UnityEvent eventsOnExit;

    void Start()
    {

    }

    void Update()
    {

    }

    public void OnTriggerEnter()
    {
        for (int i = 0; i < activationsOnEnter.Length; i++)
        {
            // Empty slots in the inspector array are skipped rather than throwing.
            if (activationsOnEnter[i] != null)
            {
                activationsOnEnter[i].SetActive(true);
            }
        }
        // Deactivation runs after activation, so an object listed in both arrays ends up inactive.
        for (int i = 0; i < deactivationsOnEnter.Length; i++)
        {
            if (deactivationsOnEnter[i] != null)
            {
                deactivationsOnEnter[i].SetActive(false);
            }
        }

        // A missing event is tolerated, so objects can be toggled without any listeners wired.
        if (eventsOnEnter != null)
        {
            eventsOnEnter.Invoke();
        }
    }

    public void OnTriggerExit()
    {
        for (int i = 0; i < activationsOnExit.Length; i++)
        {
            if (activationsOnExit[i] != null)
            {
                activationsOnExit[i].SetActive(true);
            }
        }
        // As on enter, an object in both exit lists ends up inactive because deactivation runs
        // second.
        for (int i = 0; i < deactivationsOnExit.Length; i++)
        {
            if (deactivationsOnExit[i] != null)
            {
                deactivationsOnExit[i].SetActive(false);
            }
        }

        if (eventsOnExit != null)
        {
            eventsOnExit.Invoke();
        }
    }
}
