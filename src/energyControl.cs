/*
 * Manages the car's nitro energy and its two boost levels in fixed steps. An outside call to
 * energyStart begins the first boost. If enough energy remains, it also opens a window in which a
 * second call upgrades to the stronger boost. FixedUpdate drains energy during boosts and refills
 * it from drifting, perfect-run events and trigger pickups. speedUP then writes the resulting top
 * speed and acceleration into PowerEngine and updates the particles and camera. Other scripts read
 * the boost flags through getInstance, which returns null until Start has run.
 */
using UnityEngine;
public class energyControl : MonoBehaviour
{
	[HideInInspector]
	public float scalewidth, scaleheight;
	[HideInInspector]
	public float screenwidth = 800;
	[HideInInspector]
	public float screenheight = 480;

	/// <summary>
	/// This is the capacity that pickups and drift refills clamp to. Start adds
	/// another_Energy_Value when the two-energy purchase is saved.
	/// </summary>
	public float energyNum = 100;
	public float energy_Value = 100;
	public float another_Energy_Value = 100;
	/// <summary>
	/// Starting fill as a percentage of energyNum.
	/// </summary>
	public int initial_danqi_Value = 20;
	public int energy_Two_mode_Value = 10;
	/// <summary>
	/// These bounds mark where a second energyStart call upgrades the boost. While the window is
	/// open they are recomputed every step from first_Click_Energy_Value; when no boost runs they
	/// are zeroed.
	/// </summary>
	[HideInInspector]
	public float energy_Two_Start_Min = 30;
	[HideInInspector]
	public float energy_Two_Start_Max = 50;

	/// <summary>
	/// startExtraSpeedUp sets this to 20, and each step drains it by danqi_Lose_Value, so with
	/// defaults it lasts 250 steps.
	/// </summary>
	public float energyVaule_extra;

	public float danqi_Lose_Value = 0.08f;
	public int danqi_shouji_Road_Yellow_Value = 70;
	public int danqi_shouji_Road_Blue_Value = 40;
	public float danqi_shouji_Piaoyi_Value = 0.25f;
	private float danqi_shouji_Piaoyi_AlreadyValue;
	public float danqi_First_Speed_Up = 20f;
	public float danqi_Second_Speed_up = 25f;
    public int perfect_Drive_Value;
    /// <summary>
    /// Energy at the first energyStart call; the window is measured down from this value.
    /// </summary>
    private float first_Click_Energy_Value;

	public bool eneygyExtraStart;
	public bool isBuyEnergy;
	public bool isFillupN2O;
	public bool energy_first;
	public bool energy_second;
    private bool is_energy_second;

	/// <summary>
	/// Start overwrites this with 10.
	/// </summary>
	public int start_lose_energy = 5;
	public int QTE_lose_energy = 10;

	private PowerEngine power;
	
	public bool isSuccessDanqi;
	//是否使用N2O
	public ParticleSystem[] blueParticleSystem;
    public Material yellowMaterial;
    public Material blueMaterial;
	private float lightTime;
	float camera_time;
    public bool isJiaSuDai;
    private float _JiaSuDaiTime;

	private static energyControl m_energyControl;
	public static energyControl getInstance()
	{
		return m_energyControl;
	}

	
	void Start()
	{
	    start_lose_energy = 10;
		scalewidth = Screen.width / screenwidth;
		scaleheight = Screen.height / screenheight;
		blueParticleSystem = gameObject.GetComponentsInChildren<ParticleSystem>();
		
		// Each purchase flag is applied here and then cleared, so it affects only this Start.
		if (saveData.getInstance().getIsBuyTwoEnergy())
		{
			energyNum += another_Energy_Value;
			saveData.getInstance().setIsBuyTwoEnergy(false);
		}
		if (saveData.getInstance().getIsBuyEnergy())
		{
			initial_danqi_Value = 100;
			saveData.getInstance().setIsBuyEnergy(false);
		}
		// With energyNum 100 and initial_danqi_Value 20 this gives 20. With both purchases it
		// gives 200 * 100 / 100 = 200.
		energy_Value = energyNum * initial_danqi_Value / 100;
		power = gameObject.GetComponent<PowerEngine>();
		m_energyControl = this;
	}

	void FixedUpdate()
	{
	    if (is_energy_second)
	    {
	        // Fill amounts map the window bounds linearly, for example 70 * 0.0028 + 0.36 = 0.556.
	        // Above 100 energy the bounds are shifted down by 100 and the lower one goes to the
	        // _0_1 texture. These are the bounds from the previous step, since they are recomputed
	        // further down.
	        if (energy_Value > 100)
	        {
                GameObject.Find("Texture-N2O_-1").GetComponent<UITexture>().fillAmount = (energy_Two_Start_Max - 100) * 0.0028f + 0.36f;
                GameObject.Find("Texture-N2O_0_1").GetComponent<UITexture>().fillAmount = (energy_Two_Start_Min - 100) * 0.0028f + 0.36f;
	        }
	        else
	        {
                GameObject.Find("Texture-N2O_-1").GetComponent<UITexture>().fillAmount = energy_Two_Start_Max * 0.0028f + 0.36f;
                GameObject.Find("Texture-N2O_0").GetComponent<UITexture>().fillAmount = energy_Two_Start_Min * 0.0028f + 0.36f;
	        }
	        // Once set, isSuccessDanqi clears only when the window closes.
	        if (energy_Value >= energy_Two_Start_Min && energy_Value <= energy_Two_Start_Max)
	        {
	            isSuccessDanqi = true;
	            GameObject.Find("Label-DoubleN2O").GetComponent<UILabel>().alpha = 255;
	        }
	    }
	    else
	    {
	        isSuccessDanqi = false;
	        GameObject.Find("Label-DoubleN2O").GetComponent<UILabel>().alpha = 0;
            GameObject.Find("Texture-N2O_-1").GetComponent<UITexture>().fillAmount = 0f;
            GameObject.Find("Texture-N2O_0").GetComponent<UITexture>().fillAmount = 0f;
            GameObject.Find("Texture-N2O_0_1").GetComponent<UITexture>().fillAmount = 0f;
	    }
		// isJiaSuDai clears after five seconds of accumulated step time.
		if (_JiaSuDaiTime >= 5)
		{
			isJiaSuDai = false;
			_JiaSuDaiTime = 0f;
		}
		if (isJiaSuDai)
		{
			// With defaults this adds 20 * (25 / 100 + 1) = 25 to the base top speed, and
			// acceleration becomes _Maxspeed * 4.
			power.Maxspeed =(int)( PowerEngine._Maxspeed + danqi_First_Speed_Up * (danqi_Second_Speed_up / 100 + 1));
			PowerEngine._speedupScale =  PowerEngine._Maxspeed * (danqi_Second_Speed_up * 16f / 100);
			_JiaSuDaiTime += Time.deltaTime;
            for (int i = 0; i < blueParticleSystem.Length; i++)
            {
                blueParticleSystem[i].renderer.material = yellowMaterial;
                blueParticleSystem[i].startColor = new Color(1, 1, 1, 1);
            }

		}
        else if (!energy_first && !energy_second)
        {
            for (int i = 0; i < blueParticleSystem.Length; i++)
            {
                blueParticleSystem[i].startColor = new Color(0.17f, 0.62f, 1f, 0);
                blueParticleSystem[i].renderer.material = blueMaterial;
                blueParticleSystem[i].renderer.enabled = false;
            }
        }
		if (is_energy_second)
		{
			// Example: a first click at 80, with start_lose_energy 10 and QTE_lose_energy 10,
			// gives a window of 60 to 70. At 0.08 per step the window opens after 125 steps and
			// closes 125 steps later.
			energy_Two_Start_Max = first_Click_Energy_Value - start_lose_energy;
            energy_Two_Start_Min = first_Click_Energy_Value - QTE_lose_energy - start_lose_energy;
		}
		if (energy_Value < energy_Two_Start_Min || energy_Value <= 0)
		{
			is_energy_second = false;
		}
		if (PowerEngine.isDrifting)
		{
			energy_first = false;
			energy_second = false;
			is_energy_second = false;
		}

		

		// The extra boost re-applies its effect each step until its energy is gone. It then also
		// clears energy_first.
		if (energyVaule_extra > 0 && eneygyExtraStart)
		{
			energyVaule_extra -= danqi_Lose_Value;
			startExtraSpeedUp();
		}
		else if (energyVaule_extra <= 0 && eneygyExtraStart)
		{
			energy_first = false;
			energyVaule_extra = 0;
			eneygyExtraStart = false;
		}
		
		// Each active level drains the shared pool and switches itself off at zero.
		if (energy_first && energy_Value > 0)
		{
			energy_Value -= danqi_Lose_Value;
			if (energy_Value <= 0)
			{
				energy_Value = 0;
				energy_first = false;
			}
		}
		if (energy_second && energy_Value > 0)
		{
			energy_Value -= danqi_Lose_Value;
			if (energy_Value <= 0)
			{
				energy_Value = 0;
				energy_second = false;
			}
		}

		
		
		 

        // A perfect-run event adds energy once and consumes the flag. If the window is open, the
        // anchor moves to the new energy, shifting the window up.
        if (GlobalVariate.IsPrefectRuning)
        {
            energy_Value += perfect_Drive_Value;
            if (is_energy_second)
            {
                first_Click_Energy_Value = energy_Value;
            }
            GlobalVariate.IsPrefectRuning = false;
        }

        if (PowerEngine.isDrifting)
        {

            // driftCount counts the whole drift units already rewarded. Each step pays at most
            // once, so a jump of several units is paid over the following steps. The count
            // restarts at 1 when drifting stops.
            if (PowerEngine.driftdistance >= driftCount)
            {
                energy_Value += danqi_shouji_Piaoyi_Value;
                if (energy_Value > energyNum)
                {
                    energy_Value = energyNum;
                }
                driftCount++;
            }

            
        }
        else
        {
            driftCount = 1;
        }
		// speedUP runs last, so it sees the flags as changed in this step.
		speedUP();
	}
    private int driftCount = 1;
	void OnGUI()
	{
	}

	/// <summary>
	/// This runs every step of the extra boost and on each speed-strip trigger. Only the first call
	/// arms it, so a later strip doesn't refill energyVaule_extra.
	/// </summary>
	public void startExtraSpeedUp()
	{
		SmoothFollow.changeCammeraDistance(80);
		if (!eneygyExtraStart)
		{
			eneygyExtraStart = true;
			energyVaule_extra = 20;
		}
		power.Maxspeed =(int)( PowerEngine._Maxspeed + danqi_First_Speed_Up);
		// With defaults, acceleration becomes _Maxspeed * 1.6.
		PowerEngine._speedupScale =  PowerEngine._Maxspeed * (danqi_First_Speed_Up * 8f / 100);
		
		lightTime += Time.deltaTime;
		for (int i = 0; i < blueParticleSystem.Length; i++)
		{
			// lightTime accumulates deltaTime, so the particles fade in over the boost's first
			// second.
			blueParticleSystem[i].startColor = new Color (0.17f,0.62f,1f, Mathf.Lerp(0f,1f,lightTime));
			blueParticleSystem[i].renderer.enabled = true;
		}
		camera_time = 0;
	}

	public void energyStart()
	{
		// While the window is open, a call upgrades the boost if energy lies inside the window and
		// otherwise closes the window. Calls during the second boost do nothing.
		if (energy_first)
		{
		    if (is_energy_second)
		    {
		        if (energy_Value >= energy_Two_Start_Min && energy_Value <= energy_Two_Start_Max)
		        {
		            energy_second = true;
		            is_energy_second = false;
		            energy_first = false;
		            SmoothFollow.camerafeild = 75;
		        }
		        else
		        {
		            is_energy_second = false;
		        }
		    }
		    else
		    {
                
		    }
		}
		else if (energy_second)
		{
		}
		else
		{
			if (energy_Value > 0)
			{
				if (PowerEngine.isDrifting)
				{
					PowerEngine.isDrifting = false;
				}
				// The window opens only when energy exceeds energy_Two_mode_Value.
				if (energy_Value > energy_Two_mode_Value)
				{
                    first_Click_Energy_Value = energy_Value;
					is_energy_second = true;
					energy_first = true;
					SmoothFollow.camerafeild = 72;
				}
				else
				{
					energy_first = true;
					SmoothFollow.camerafeild = 72;
				}
			}
		}
	}

	void speedUP()
	{
		if (energy_first)
		{
			power.Maxspeed =(int)( PowerEngine._Maxspeed + danqi_First_Speed_Up);
			PowerEngine._speedupScale =  PowerEngine._Maxspeed * (danqi_First_Speed_Up * 8f / 100);
			lightTime += Time.deltaTime;
			for (int i = 0; i < blueParticleSystem.Length; i++)
			{



				blueParticleSystem[i].startColor = new Color (0.17f,0.62f,1f, Mathf.Lerp(0f,1f,lightTime));
				blueParticleSystem[i].renderer.enabled = true;
			}
			camera_time = 0;
			SmoothFollow.changeCammeraDistance(80);
		}
		else if (energy_second)
		{
			power.Maxspeed =(int)( PowerEngine._Maxspeed + danqi_First_Speed_Up * (danqi_Second_Speed_up / 100 + 1));
			PowerEngine._speedupScale =  PowerEngine._Maxspeed * (danqi_Second_Speed_up * 16f / 100);
            for (int i = 0; i < blueParticleSystem.Length; i++)
            {
                blueParticleSystem[i].renderer.material = yellowMaterial;
                blueParticleSystem[i].startColor = new Color(1, 1, 1, 1);
            }
			SmoothFollow.changeCammeraDistance(100);
		}
		else
		{
		    // With no boost running, the camera distance is restored, the field of view eases
		    // toward 70 and acceleration is removed.
		    if (!eneygyExtraStart)
		    {
		        SmoothFollow.resumeCammeraDistane();
		        camera_time += Time.deltaTime;
		        SmoothFollow.camerafeild = Mathf.Lerp(SmoothFollow.camerafeild, 70, camera_time);
		        PowerEngine._speedupScale = 0;
		        // The top speed drops back to base only once current speed has fallen to it, and
		        // only while no speed strip is active.
		        if (power.currentspeed <= PowerEngine._Maxspeed && !isJiaSuDai)
		        {
		            power.Maxspeed = PowerEngine._Maxspeed;
		        }
		        for (int i = 0; i < blueParticleSystem.Length; i++)
		        {
		            blueParticleSystem[i].startColor = new Color(0.17f, 0.62f, 1f, 0);
                    blueParticleSystem[i].renderer.material = blueMaterial;
		            blueParticleSystem[i].renderer.enabled = false;

		        }
		        lightTime = 0;
		        energy_Two_Start_Min = 0;
		        energy_Two_Start_Max = 0;
		    }
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "energy_Yellow")
		{
			energy_Value += danqi_shouji_Road_Yellow_Value;
			// If the clamp hits while the window is open, the anchor resets to the clamped value,
			// moving the window.
			if (energy_Value > energyNum)
			{
				energy_Value = energyNum;
			    if (is_energy_second)
			    {
                    first_Click_Energy_Value = energy_Value;
			    }
			}
			Destroy(other.gameObject);

		}
		if (other.tag == "energy_Blue")
		{
			
			energy_Value += danqi_shouji_Road_Blue_Value;
			if (energy_Value > energyNum)
			{
				energy_Value = energyNum;
                if (is_energy_second)
                {
                    first_Click_Energy_Value = energy_Value;
                }
			}
			Destroy(other.gameObject);
		}
		if (other.tag=="jiasudai")
		{
            startExtraSpeedUp();
			

		}

	}


}
