using UnityEngine;

/// <summary>
/// Race camera: stands behind its target at its height; boosts pull it back and widen the view.
/// </summary>
public class SmoothFollow : MonoBehaviour {

    public Transform target;

    public float distance = 60;

    public float height = 5;

    //视野
    public static float camerafeild = 70;

    static float cammeraDistance = 60;

    static float editDistance = 60;

	void Start () {
        editDistance = distance;
        cammeraDistance = distance;
	}

    public static void changeCammeraDistance(float value)
    {
        cammeraDistance = value;
    }

    public static void resumeCammeraDistane()
    {
        cammeraDistance = editDistance;
    }

	void LateUpdate () {
        if (!target)
        {
            return;
        }

        transform.position = target.position - target.forward * cammeraDistance + Vector3.up * height;

        transform.rotation = target.rotation;

        GetComponent<Camera>().fieldOfView = camerafeild;
	}
}
