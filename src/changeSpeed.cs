/*
 * Provides test controls for the car. On-screen buttons set PowerEngine's Maxspeed to 200, 300 or
 * 400, and the object's position wraps along the z axis.
 */
using UnityEngine;

public class changeSpeed : MonoBehaviour
{
	[HideInInspector]
	public float scalewidth, scaleheight;
	[HideInInspector]
	public float screenwidth = 800;
	[HideInInspector]
	public float screenheight = 480;
	PowerEngine pe;
	// Use this for initialization
	void Start()
	{
		// These are the ratios of the real screen to the 800x480 layout. OnGUI scales by them, so
		// buttons placed at x 700 stay at the right edge on any screen.
		scalewidth = Screen.width / screenwidth;
		scaleheight = Screen.height / screenheight;
		pe = gameObject.GetComponent<PowerEngine>();
	}

	void FixedUpdate()
	{
		// Past z -4932 the object is moved to z 4994, with x and y reset to zero.
		if (gameObject.transform.position.z < -4932){
			gameObject.transform.position = new Vector3(0, 0, 4994);
		}
	}

	void OnGUI()
	{		
		var labelScale = Matrix4x4.TRS(Vector3.zero, Quaternion.identity
		                               , new Vector3(scalewidth, scaleheight, 1));
		GUI.matrix = labelScale;
		GUIStyle style = new GUIStyle();
		style.normal.textColor = Color.black;
		style.fontSize = 30;
		if (GUI.Button(new Rect(700, 200, 100, 50), "200", GUI.skin.button))
		{
			pe.Maxspeed = 200;
		}
		if (GUI.Button(new Rect(700, 300, 100, 50), "300", GUI.skin.button))
		{
			pe.Maxspeed = 300;
		}
		if (GUI.Button(new Rect(700, 400, 100, 50), "400", GUI.skin.button))
		{
			pe.Maxspeed = 400;
		}
		
	}
}
