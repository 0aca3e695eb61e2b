/*
 * Plays a timed countdown on a UI overlay. Start finds the cameramask sprite and its alpha tween,
 * and hides the four countdown objects. FixedUpdate then advances one timer: it fades the mask,
 * shows each object for two seconds with a restarted tween, and finally destroys the countdown's
 * root hierarchy.
 */
using UnityEngine;
public class daojishi : MonoBehaviour
{

	private float _daojishi;	
	
	public UISprite _mask;
	
	public AnimationCurve ac;

	public TweenAlpha twalpha;

	public GameObject[] index=new GameObject[4];

	public float Animatiortime = 5f;

	private float _time=9f;

	void Start()
	{

		_mask=GameObject.FindGameObjectWithTag("cameramask").GetComponent<UISprite>();

		twalpha = GameObject.FindGameObjectWithTag("cameramask").GetComponent<TweenAlpha>();

		_mask.GetComponent<BoxCollider>().size = new Vector3(44.71f,44.42f,1f);

		for (int i = 0; i < index.Length;i++ )
		{
			index[i].SetActive(false);
		}
	}

	void FixedUpdate()
	{
		_daojishi+=Time.deltaTime;

		if (_daojishi >= 0 && _daojishi < Animatiortime)
		{
			// The factor 0.5*t reaches 1 at two seconds. The mask therefore fades from 1 to 0.1
			// over the first two seconds and holds at 0.1 until Animatiortime.
			_mask.alpha = Mathf.SmoothStep(1f,0.1f,0.5f*_daojishi);
	
		}
		else if (_daojishi >= Animatiortime && _daojishi < Animatiortime + 2)
		{
			// On the first frame of each two-second slot, the object is activated and the tween
			// rewound; later frames play it forward. With Animatiortime 5 the slots run 5 to 7, 7
			// to 9, 9 to 11 and 11 to 13 seconds.
			if (!index[0].activeSelf)
			{
				twalpha.ResetToBeginning();
				index[0].SetActive(true);

			}
			else
			{
				twalpha.PlayForward();
			}
		}
		else if (_daojishi >= Animatiortime + 2 && _daojishi < Animatiortime + 4)
		{
			if (!index[1].activeSelf)
			{
				twalpha.ResetToBeginning();
				index[1].SetActive(true);	
				index[0].SetActive(false);
			}
			else
			{
				twalpha.PlayForward();
			}
		}

		else if (_daojishi >= Animatiortime + 4 && _daojishi < Animatiortime + 6)
		{
			if (!index[2].activeSelf)
			{
				twalpha.ResetToBeginning();
				index[2].SetActive(true);
				index[1].SetActive(false);
			}
			else
			{
				twalpha.PlayForward();
			}
		}
		else if (_daojishi >= Animatiortime + 6 && _daojishi < Animatiortime + 8)
		{
			if (!index[3].activeSelf)
			{
				twalpha.ResetToBeginning();
				index[3].SetActive(true);
				index[2].SetActive(false);
				_mask.GetComponent<BoxCollider>().size=Vector3.zero;
				
			}
			else
			{
				twalpha.PlayForward();
			}
		}
		else if (_daojishi > 20f)
		{
			try 
			{
				Destroy(index[3].transform.root.gameObject);
			}
			catch
			{}
		}
	}
}
