/*
 * Plays the race's sound effects by checking shared game state every frame. Each Update first
 * works out the scene mode from the loaded level name, then, only in the gameplay mode, runs one
 * handler per effect. Each handler spawns its prefab from Resources when no instance can be found
 * under Unity's "(Clone)" name, and otherwise sets that instance's volume from the saved sound
 * setting. Because of this, each handler keeps a single copy of its effect. When the game is over
 * or the time scale is zero, every object tagged musiceffect is destroyed at once.
 */
using UnityEngine;
public class audiocontrol : MonoBehaviour
{
	//静音控制参数
	[HideInInspector]
	public static bool IsMute = false;
		
	//当前场景
	public enum CurrentSence
	{
		none,
		load,		
		mainUI,		
		gameplaying,
		Cover
	}
	/// <summary>
	/// SenceEnter sets this from the level name. Any level other than playGame, Cover or mainMenu
	/// leaves the previous value in place.
	/// </summary>
	public CurrentSence _currentsence;

	//当前场景参数
	[HideInInspector]
	public string previousSence = string.Empty;	
	
	//当前游戏主角
	public GameObject _player;
	public float vv;
	
	
	// Use this for initialization
	void Enable()
	{
	}
		
	void Start()
	{
		// Seeding with the current level means the level active at start never counts as a change.
		// For that level the Inspector value of _currentsence stands until another level loads.
		previousSence = Application.loadedLevelName;		
	}
		
	private void test(GameObject go)
	{
		print("00000+++++++");
	}
	
	// Update is called once per frame
	void Update()
	{
		// The lookup is retried every frame until an object tagged Player exists.
		if (_player == null)
		{
			_player = GameObject.FindWithTag("Player");
		}
		SenceEnter();
		GameUpdate();
	}
	
	private void CommentAdd()
	{
	
	}
	
	//场景转换
	private void SenceEnter()
	{
		if (previousSence != Application.loadedLevelName)
		{
			previousSence = Application.loadedLevelName;
			if (previousSence == "playGame")
			{
				_currentsence = CurrentSence.gameplaying;
				_player = GameObject.FindWithTag("Player");
			}
			else if (previousSence == "Cover")
			{
				_currentsence = CurrentSence.Cover;
			}			
			else if (previousSence == "mainMenu")
			{
				_currentsence = CurrentSence.mainUI;
			}
			CommentAdd();
		}
	}
	
	//当场景为游戏中
	private void GameUpdate()
	{
		switch (_currentsence)
		{
		case CurrentSence.none:
			break;
		case CurrentSence.load:
			
			break;
		case CurrentSence.mainUI:
			
			break;
		
		case CurrentSence.gameplaying:
			// A zero time scale is treated like game over: all effects are destroyed. Otherwise
			// the four handlers run in order every frame.
			if (gameMode.getInstance().isGameOver || Time.timeScale == 0)
			{
				GameObject[] objs = GameObject.FindGameObjectsWithTag("musiceffect");
				foreach (GameObject obj in objs)
				{
					DestroyImmediate(obj);	
				}
			}
			else
			{
				MusicforDriftting();
				MusicforEngine();   
				MusicforN2O();
				MusicforImpact(); 
			}
			break;

		}
	}

	/*音效管理*/
	//背景音乐
	void MusicforBackgroud()
	{
		if (GameObject.Find("bmg_meun(Clone)") == null)
		{
			Instantiate(Resources.Load("bmg_meun"));
		}
		else
		{
			AudioSource backgroundSound = GameObject.Find("bmg_meun(Clone)").GetComponent<AudioSource>();
			backgroundSound.volume = saveData.getInstance().getSoundVolume();
		}

	}
	//引擎声音
	void MusicforEngine()
	{
		// The first call only spawns the prefab. Volume and looping are applied from the next
		// frame, once the clone can be found by name.
		if (GameObject.Find("Engine_march(Clone)") == null)
		{
			Instantiate(Resources.Load("Engine_march"));

		}
		else
		{
			AudioSource engineSound = GameObject.Find("Engine_march(Clone)").GetComponent<AudioSource>();
			// SmoothStep clamps its factor to 0..1, so the saved volume is reached at half of
			// _Maxspeed. With _Maxspeed 200 and currentspeed 50 the factor is 0.5, giving half
			// volume; at speed 100 or more the volume is full.
			engineSound.volume = Mathf.SmoothStep(0,saveData.getInstance().getSoundVolume(),PowerEngine.getInstance().currentspeed/(PowerEngine._Maxspeed/2f));
			engineSound.loop = true;
		}

	}

	void MusicforDriftting()
	{
		if ((PowerEngine.isDrifting))
		{
			if (GameObject.Find("tire_brake_concrete(Clone)") == null)
			{
				Instantiate(Resources.Load("tire_brake_concrete"));

			}
			else
			{
				AudioSource tireSound = GameObject.Find("tire_brake_concrete(Clone)").GetComponent<AudioSource>();
				tireSound.volume = saveData.getInstance().getSoundVolume();
				tireSound.loop = true;
			}
		}
		else
		{
			GameObject audioObject=GameObject.Find("tire_brake_concrete(Clone)");
			DestroyImmediate(audioObject);
			
		}
	}

	void MusicforN2O()
	{
		// The sound follows either boost level in energyControl. Loop is off, and the object is
		// not respawned until both flags clear, so the effect isn't restarted within one boost.
		if (energyControl.getInstance().energy_first || energyControl.getInstance().energy_second)
		{
			if (GameObject.Find("speed_Danqi(Clone)") == null)
			{
				Instantiate(Resources.Load("speed_Danqi"));
			}
			else
			{
				AudioSource n2oSound = GameObject.Find("speed_Danqi(Clone)").GetComponent<AudioSource>();
				n2oSound.volume = saveData.getInstance().getSoundVolume();
				n2oSound.loop = false;
			}
		}
		else
		{
			GameObject audioObject = GameObject.Find("speed_Danqi(Clone)");
			DestroyImmediate(audioObject);
		}

	}

	void MusicforImpact()
	{
		// The crash object lives while either collision flag is set. Once both flags are false it
		// is destroyed, so the next collision spawns a fresh one.
		if (GlobalVariate.iscollider || GlobalVariate.iscollider_car)
		{
			if (GameObject.Find("crash_impact(Clone)") == null)
			{
				Instantiate(Resources.Load("crash_impact"));
			}
			else
			{
				AudioSource impactSound = GameObject.Find("crash_impact(Clone)").GetComponent<AudioSource>();
				impactSound.volume = saveData.getInstance().getSoundVolume();
				impactSound.loop = false;
			}
		}
		else
		{
			GameObject audioObject = GameObject.Find("crash_impact(Clone)");
			DestroyImmediate(audioObject);
		}

	}

	private GameObject[] havedmusic;
	private float _n2omusicTime;
	private float _impacttime;
	float _time;

	void Countdown()
	{
		_time += Time.deltaTime;
		if (_time >= 5  && _time<7)
		{
			if (GameObject.Find("countdown_3(Clone)") == null)
			{

				AudioSource countdownSound =((GameObject)Instantiate(Resources.Load("countdown_3"))).GetComponent<AudioSource>();
				countdownSound.volume = saveData.getInstance().getSoundVolume();
				countdownSound.loop = false;
			}
		}
		else if (_time >= 7&& _time < 9)
		{
			if (GameObject.Find("countdown_2(Clone)") == null)
			{
				AudioSource countdownSound = ((GameObject)Instantiate(Resources.Load("countdown_2"))).GetComponent<AudioSource>();
				countdownSound.volume = saveData.getInstance().getSoundVolume();
				countdownSound.loop = false;
			}
		}
		else if (_time >= 9 && _time < 11)
		{
			if (GameObject.Find("countdown_1(Clone)") == null)
			{
				AudioSource countdownSound = ((GameObject)Instantiate(Resources.Load("countdown_1"))).GetComponent<AudioSource>();
				countdownSound.volume = saveData.getInstance().getSoundVolume();
				countdownSound.loop = false;
			}
		}
		else if (_time >= 11 && _time < 13)
		{
			if (GameObject.Find("countdown_go(Clone)") == null)
			{
				AudioSource countdownSound = ((GameObject)Instantiate(Resources.Load("countdown_go"))).GetComponent<AudioSource>();
				countdownSound.volume = saveData.getInstance().getSoundVolume();
				countdownSound.loop = false;
			}
		}
	}


}
