/*
 * Hides the waypoint's renderer on wake and, when useTrigger is set, adds a trigger box collider
 * and moves it to layer 2.
 */
using UnityEngine;

public class AIWaypoint : MonoBehaviour
{
    public bool useTrigger;
    public int speed = 100;

    void Awake()
    {
        renderer.enabled = false;

        if (useTrigger)
        {
            BoxCollider col = gameObject.AddComponent<BoxCollider>();
            col.isTrigger = true;
            gameObject.layer = 2;
        }
    }

    void OnTriggerEnter (Collider other)
    {
        if (useTrigger)
        {
            // Searches the entering object's whole hierarchy from its root, so the editor
            // component may sit on any child.
            AIWaypointEditor aiEd = other.gameObject.transform.root.gameObject.GetComponentInChildren<AIWaypointEditor>();

            if (aiEd != null)
            {
                string pName = gameObject.transform.parent.name;

                if (aiEd.folderName == pName)
                {
                }
            }
        }
    }
}
