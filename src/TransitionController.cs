/*
 * Shows the GameObjects in queue one at a time. Each Transition call hides the current one and
 * shows the next; after the last, calls do nothing.
 */
using UnityEngine;

public class TransitionController : MonoBehaviour
{
    public GameObject[] queue;

    byte queueCount;

    void Awake()
    {
        Transition();
    }

    public void Transition()
    {
        if (queueCount == queue.Length)
            return;

        if(queueCount != 0)
            queue[queueCount - 1].SetActive(false);

        queue[queueCount].SetActive(true);
        queueCount++;
    }
}
