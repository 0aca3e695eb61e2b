/*
 * Holds public waypoint settings; waypoints compare folderName with their parent's name.
 */
using UnityEngine;

public class AIWaypointEditor : MonoBehaviour

{
    public Material waypointMaterial;
    public bool batchCreating;
    public string folderName = "5";
    public string preName = "5";
    public int speed = 100;
}
