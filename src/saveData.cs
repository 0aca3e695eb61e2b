/*
 * Holds the game's settings, car upgrade stats, track lock states and per-level AI race setup in
 * memory, loaded from four XML files and written back when they change. On a launch where the
 * writable LEVEL.xml is absent, Awake starts a coroutine that fetches the four bundled files from
 * streaming assets and saves them to a writable folder. Start allocates the arrays, publishes the
 * instance through two static fields, and half a second later reads the system and refit files.
 * Most setters change a field and then rewrite the matching node in system.xml through
 * updateSystemXML, chosen by a numeric selector. Car upgrades rewrite a car's level in refit.xml
 * and then reload every car's stats.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.IO;

public class saveData : MonoBehaviour
{
	/// <summary>
	/// Upgrade cap that setCarValue compares against carsLevel; a car already at this level is not
	/// raised further.
	/// </summary>
	int maxLevel = 5;
	public GameObject[] daoJiShi;
	public int daoJiShiID;
	public Vector3 carPoint;
	public int playerMingci;
	public Vector3[] AICarPoint;
	public Vector3 carRotation;
	public GameObject[] cars;
	public GameObject[] runaways;
	public GameObject[] AI_car;
	public GameObject applyCar;
	public GameObject applyRunaway;
	int _runaway = -1;
	public int _applyRunaway;
	public GameObject[] applyAICar;
	
	
	public static int mingci;
	public static float completeTime;
	
	/// <summary>
	/// Filled lazily by Update from the object tagged "Player".
	/// </summary>
	public selfAttribute player;
	//save data below
	public float goldCount;
	public float soundVolume;
	public float delicacy;
	public int selectCarId;
	public int selectMapID;
	public bool isLevelUp;
	int _senceModel=-1;
	public static int senceModel=-1;
	public static bool isRefresh;
	//AI Data
	public int AI_Car_Run_Circle;
	public int AI_Car_Count;
	public int _ai_car_count;
	/// <summary>
	/// The AI arrays are reallocated by setAICarValue for each level and indexed [NPC id - 1, lap
	/// id - 1], for at most 5 NPCs and 4 laps.
	/// </summary>
	public int[] AI_Car_Type;
	public int[,] AI_Car_Speed;
	public float[,] AI_Car_Angle;
	public int[,] AI_Car_SpeedUp;
	public int[,] AI_Car_N2O;
	public bool isBossLevel;
	/// <summary>
	/// Filled in document order from every path node under all npcSpeed elements of the level, so
	/// the five slots are shared across NPCs rather than kept per NPC.
	/// </summary>
	public int[] CarPath;
	bool isBuyTwoEnergy;
	bool isFillupN2O;
	bool isBuyTwoGolds;
	
	
	
	public  bool isgravity=true;
	
	/// <summary>
	/// Assigned in Start, so getInstance returns null for any caller that runs before this
	/// component's Start.
	/// </summary>
	static saveData m_saveData;
	
	public static saveData getInstance()
	{
		return m_saveData;
	}
	
	/// <summary>
	/// One row per car id - 1, in this stat order: maxSpeed, speedUp, maxGravitySteer,
	/// minGravitySteer, maxButtonSteer, minButtonSteer, N2OValue, Gold.
	/// </summary>
	public float[,] playerCarVirtue;
	public float[] playerCar;
	public float[] playerCarSteer;
	public int[] carsLevel;
	
	/// <summary>
	/// Preview stats for one car and level, in a different order from playerCarVirtue: level,
	/// maxSpeed, the four steer values, N2OValue, speedUp, Gold.
	/// </summary>
	public float[] showCarLevelVirtue;
	int allcontrolCount;
	int cameraCount;
	
	
	/// <summary>
	/// Indexed [road id - 1, mode position within that road], sized for 6 roads with up to 4 modes
	/// each; the other road arrays use the same layout.
	/// </summary>
	public int[,] isLevelLock;
	
	public int[] maxLevelIsLock;
	public int[] carShowLevel;
	public int[,] roadMode;
	public int[,] roadLevel;
	public int[,] minLevelShowLevel;
	
	
	/// <summary>
	/// Each file has a bundled source URL (the _xmlPath fields) that is read once, and a writable
	/// copy (the _updateRead fields) that every read and save uses.
	/// </summary>
	private string _xmlPath_AI;
	private string _xmlPath_Refit;
	private string _xmlPath_SYSTEM;
	private string _updateReadxmlPath_AI;
	private string _updateReadxmlPath_Refit;
	private string _updateReadxmlPath_SYSTEM;
	// LEVEL XML
	private string _xmlPath_LEVEL;
	private string _updateReadxml_LEVEL;
	
	WWW wwwAI;
	WWW wwwREFIT;
	WWW wwwSystem;
	WWW wwwLevel;
	
	void Awake()
	{
		if(Application.platform==RuntimePlatform.Android)
		{
			_xmlPath_AI=Application.streamingAssetsPath+"/AI.xml";
			_updateReadxmlPath_AI=Application.persistentDataPath+"/AI.xml";
			
			
			_xmlPath_Refit=Application.streamingAssetsPath+"/refit.xml";
			_updateReadxmlPath_Refit=Application.persistentDataPath+"/refit.xml";
			
			_xmlPath_SYSTEM=Application.streamingAssetsPath+"/system.xml";
			_updateReadxmlPath_SYSTEM=Application.persistentDataPath+"/system.xml";		
			
			_xmlPath_LEVEL=Application.streamingAssetsPath+"/LEVEL.xml";
			_updateReadxml_LEVEL=Application.persistentDataPath+"/LEVEL.xml";		
			
			
		}
		
		else 
		{
			_xmlPath_AI="file://"+Application.streamingAssetsPath+"/AI.xml";
			_updateReadxmlPath_AI=Application.dataPath+"/AI.xml";
			
			
			_xmlPath_Refit="file://"+Application.streamingAssetsPath+"/refit.xml";
			_updateReadxmlPath_Refit=Application.dataPath+"/refit.xml";
			
			_xmlPath_SYSTEM="file://"+Application.streamingAssetsPath+"/system.xml";
			_updateReadxmlPath_SYSTEM=Application.dataPath+"/system.xml";
			
			_xmlPath_LEVEL="file://"+Application.streamingAssetsPath+"/LEVEL.xml";
			_updateReadxml_LEVEL=Application.dataPath+"/LEVEL.xml";	
			
		}
		
		// Only LEVEL.xml is checked, and it is the last file the coroutine saves, so if any
		// earlier save throws, the next launch attempts the whole copy again; an existing copy is
		// not overwritten, so saved changes survive restarts.
		if(!File.Exists(_updateReadxml_LEVEL))
		{
			StartCoroutine(GetXMLPATH());
		}
		
		
		
	}
	int _isfirstenable;
	void Start()
	{
		// These allocations must come before readSystemXML runs, because it writes straight into
		// drift_N2OPosition, helpTipNum and the road arrays.
		drift_N2OPosition=new float[4,2];
		helpTipNum=new int[2,1];
		LD=new float[2];
		RD=new float[2];
		LN=new float[2];
		RN=new float[2];
		
		maxLevel=5;
		isLevelLock=new int[6,4];
		roadMode=new int[6,4];
		roadLevel=new int[6,4];
		minLevelShowLevel=new int[6,4];
		maxLevelIsLock=new int[6];
		carShowLevel=new int[6];
		showCarLevelVirtue=new float[9];
		carsLevel=new int[6];
		// Both m_saveData and data are set to this instance, so getInstance and getData return the
		// same object.
		m_saveData=this;
		playerCarVirtue=new float[6,8];
		playerCar=new float[8];
		playerCarSteer=new float[4];
		
		CarPath=new int[5];
		
		
		
		
		
		
		data=this;	
		
		
		
		// Invoke looks the methods up by name, so renaming readSystemXML or readcarRefitXML would
		// stop these delayed reads without a compile error.
		Invoke("readSystemXML",0.5f);
		Invoke("readcarRefitXML",0.5f);
		
	}
	
	public IEnumerator GetXMLPATH()
	{
		// Sets the PlayerPrefs key "is" to 1 and saves it as soon as the copy begins.
		PlayerPrefs.SetInt("is",1);
		PlayerPrefs.Save();
		// All four requests are started before any waiting, so they download concurrently.
		wwwAI=new WWW(_xmlPath_AI);
		wwwREFIT=new WWW(_xmlPath_Refit);
		wwwLevel=new WWW(_xmlPath_LEVEL);
		wwwSystem=new WWW(_xmlPath_SYSTEM);
		// The loop waits until all four requests are done.
		while(!wwwSystem.isDone||!wwwREFIT.isDone||!wwwAI.isDone||!wwwLevel.isDone)
		{
			// Yielding a WWW suspends the coroutine until that request finishes; the loop
			// condition then rechecks the other three.
			yield return wwwSystem;
		}
		//write system xml
		XmlDocument xmlDoc2=new XmlDocument();
		// With no resolver, a DTD or external entity named in the text is not fetched while
		// parsing.
		xmlDoc2.XmlResolver=null;
		// Parsing before saving means each copy is written as re-serialized XML; text that is not
		// well-formed throws here, and the files after it in this order are not saved.
		xmlDoc2.LoadXml(wwwSystem.text);
		xmlDoc2.Save(_updateReadxmlPath_SYSTEM);
		//write refit xml
		XmlDocument xmlDoc1=new XmlDocument();
		xmlDoc1.XmlResolver=null;
		xmlDoc1.LoadXml(wwwREFIT.text);
		xmlDoc1.Save(_updateReadxmlPath_Refit);
		//write ai xml
		XmlDocument xmlDoc=new XmlDocument();
		xmlDoc.XmlResolver=null;
		xmlDoc.LoadXml(wwwAI.text);
		xmlDoc.Save(_updateReadxmlPath_AI);
		//  write level xml
		XmlDocument xmlDoc3=new XmlDocument();
		xmlDoc3.XmlResolver=null;
		xmlDoc3.LoadXml(wwwLevel.text);
		xmlDoc3.Save(_updateReadxml_LEVEL);
		
		
	}
	
	void Update()
	{
		// Searches each frame until a tagged player exists; Unity compares a destroyed component
		// equal to null, so the search resumes if the player object is destroyed.
		if(player==null)
		{
			GameObject go=GameObject.FindGameObjectWithTag("Player");
			if(go)
			{
				player=go.GetComponent<selfAttribute>();
			}
			
		}
		
	}
	void endingSave()
	{
		if(player)
		{
			
		}
	}
	
	public static saveData data;
	
	public static saveData getData()
	{
		return data;
	}
	
	
	
	
	// AI Xml read fun
	public void setAICarValue(int level)
	{
		// Fresh arrays zero out values left from a previously loaded level before readAIXML fills
		// them.
		AI_Car_Type=new int[5];
		AICarPoint=new Vector3[5];
		AI_Car_Speed=new int[5,4];
	    AI_Car_Angle=new float[5,4];
		AI_Car_SpeedUp=new int[5,4];
		AI_Car_N2O=new int[5,4];
		
		
		// readAIXML must run first, because the lap count, NPC count and types used below all come
		// from it.
		readAIXML(level);
		AI_power.gameCirle=AI_Car_Run_Circle;
		// Only the first AI_Car_Count slots of AI_Car_Type are read, one per NPC.
		applyAICar=new GameObject[AI_Car_Count];
		for(int i=0;i<AI_Car_Count;i++)
	    {
	    	// Type 0 leaves the slot null; type n picks AI_car[n - 1], so type 3 uses AI_car[2].
	    	if(AI_Car_Type[i]!=0)
		    {
		    	applyAICar[i]=AI_car[AI_Car_Type[i]-1];
		    }
		}
	
	}
	
	private void readAIXML(int level)
	{
		// i counts npcType elements and j counts path elements across the whole level, both in
		// document order.
		int i=0;
		int j=0;
		XmlDocument xmlDoc=new XmlDocument();
		xmlDoc.XmlResolver=null;
		xmlDoc.Load(_updateReadxmlPath_AI);
		XmlNodeList nodeLists=xmlDoc.SelectSingleNode("data/user").ChildNodes;
		foreach(XmlNode elementLevel in nodeLists)
		{
			// Only the level element whose id attribute matches is read; if none matches, the
			// freshly zeroed arrays stay zero and the scalar fields keep their previous values.
			if(elementLevel.Name=="level"&&XmlConvert.ToInt32(elementLevel.Attributes["id"].Value)==level)
			{		
				foreach(XmlNode element in elementLevel.ChildNodes)
		        {
					if(element.Name=="player")
					{
						foreach(XmlNode elementPlayer in element.ChildNodes)
		    			{
							if(elementPlayer.Name=="position")
							{
								float x=0;float y=0;float z=0;
								x=(float)XmlConvert.ToDouble(elementPlayer.Attributes["x"].Value);
								y=(float)XmlConvert.ToDouble(elementPlayer.Attributes["y"].Value);
								z=(float)XmlConvert.ToDouble(elementPlayer.Attributes["z"].Value);
								
								carPoint=new Vector3(x,y,z);
							}	
							if(elementPlayer.Name=="rotation")
							{
								float x=0;float y=0;float z=0;
								x=(float)XmlConvert.ToDouble(elementPlayer.Attributes["x"].Value);
								y=(float)XmlConvert.ToDouble(elementPlayer.Attributes["y"].Value);
								z=(float)XmlConvert.ToDouble(elementPlayer.Attributes["z"].Value);
								
								carRotation=new Vector3(x,y,z);
							}	
							if(elementPlayer.Name=="mingci")
							{
								playerMingci=XmlConvert.ToInt32(elementPlayer.InnerText);
							}	
						}
					}
					
					if(element.Name=="cirle")
					{
						AI_Car_Run_Circle=XmlConvert.ToInt32(element.InnerText);
					}	
					if(element.Name=="npcNum")
					{
						AI_Car_Count=XmlConvert.ToInt32(element.InnerText);
						// Counts the player as well, so npcNum 3 gives 4; getCarsNum returns this
						// value.
						_ai_car_count = AI_Car_Count + 1;
					}	
					if(element.Name=="npcType")
					{
						// A sixth npcType element would index past the five slots and throw.
						AI_Car_Type[i]=XmlConvert.ToInt32(element.Attributes["type"].Value);
						i++;
					}	
					if(element.Name=="npcSpeed")
					{
						float x=0;float y=0;float z=0;
						int id=XmlConvert.ToInt32(element.Attributes["id"].Value);
						// Coordinates are read only for ids 1 to 5; any other id leaves x, y and z
						// at zero, and the next line then indexes AICarPoint with id - 1 outside
						// its range.
						switch(id)
						{
							case 1:      
							case 2:      
							case 3:      
							case 4:   		
							case 5:           
							x=(float)XmlConvert.ToDouble(element.Attributes["x"].Value);
						    y=(float)XmlConvert.ToDouble(element.Attributes["y"].Value);
							z=(float)XmlConvert.ToDouble(element.Attributes["z"].Value);  
								break;
						}
						
						// The npcSpeed element's coordinates become that NPC's start point in
						// AICarPoint.
						AICarPoint[XmlConvert.ToInt32(element.Attributes["id"].Value)-1]=new Vector3(x,y,z);
						
						foreach(XmlNode Speed in element)
						{
							if(Speed.Name=="cirle")
							{
								// A cirle child with id k fills column k - 1 for this NPC; angle
								// is parsed as an integer before being stored as a float, so a
								// value like "12.5" throws.
								AI_Car_Speed[id-1,XmlConvert.ToInt32(Speed.Attributes["id"].Value)-1]=XmlConvert.ToInt32(Speed.Attributes["speed"].Value);
								AI_Car_Angle[id-1,XmlConvert.ToInt32(Speed.Attributes["id"].Value)-1]=XmlConvert.ToInt32(Speed.Attributes["angle"].Value);
								AI_Car_SpeedUp[id-1,XmlConvert.ToInt32(Speed.Attributes["id"].Value)-1]=XmlConvert.ToInt32(Speed.Attributes["speedUp"].Value);
								AI_Car_N2O[id-1,XmlConvert.ToInt32(Speed.Attributes["id"].Value)-1]=XmlConvert.ToInt32(Speed.Attributes["N2O"].Value);
							}	
							if(Speed.Name=="path")
							{
								CarPath[j]=XmlConvert.ToInt32(Speed.InnerText);
								j++;
							}	
						}
					}
				}
			}
		}
		
		
		
		// With fewer than five NPCs, the player's start point is replaced by the next free slot:
		// with 3 NPCs it becomes AICarPoint[3], which is npcSpeed id 4 if the level defines one
		// and the zero vector otherwise. With five NPCs the position element's value stays.
		if(AI_Car_Count<5)
		{
			carPoint=AICarPoint[AI_Car_Count];
		}
	}
	
	public void readcarRefitXML()
	{
		// id indexes playerCarVirtue, while j indexes carsLevel and carShowLevel by document
		// order, so the two agree only when car elements are listed in id order starting at 1.
		int id=0;
		int level=0;
		int j=0;
		
		XmlDocument xmlDoc=new XmlDocument();
		xmlDoc.XmlResolver=null;
		xmlDoc.Load(_updateReadxmlPath_Refit);
		XmlNodeList nodeList=xmlDoc.SelectSingleNode("data").ChildNodes;
		Debug.Log("refitXML---------------->读取成功");
		foreach(XmlNode element in nodeList)
		{
			if(element.Name=="car")
			{
				id=XmlConvert.ToInt32(element.Attributes["id"].Value);
				level=XmlConvert.ToInt32(element.Attributes["level"].Value);
				carsLevel[j]=XmlConvert.ToInt32(element.Attributes["level"].Value);
				carShowLevel[j]=XmlConvert.ToInt32(element.Attributes["carShowLevel"].Value);
				j++;
				foreach(XmlNode elementValue in element.ChildNodes)
				{
					if(elementValue.Name=="value")
					{
						// Loads the value row whose level equals the car's saved level, so
						// playerCarVirtue always reflects each car's current upgrade.
						if(XmlConvert.ToInt32(elementValue.Attributes["level"].Value)==level)
						{	
							playerCarVirtue[id-1,0]=(float)XmlConvert.ToDouble(elementValue.Attributes["maxSpeed"].Value);
							playerCarVirtue[id-1,1]=(float)XmlConvert.ToDouble(elementValue.Attributes["speedUp"].Value);
							playerCarVirtue[id-1,2]=(float)XmlConvert.ToDouble(elementValue.Attributes["maxGravitySteer"].Value);
							playerCarVirtue[id-1,3]=(float)XmlConvert.ToDouble(elementValue.Attributes["minGravitySteer"].Value);
							playerCarVirtue[id-1,4]=(float)XmlConvert.ToDouble(elementValue.Attributes["maxButtonSteer"].Value);
							playerCarVirtue[id-1,5]=(float)XmlConvert.ToDouble(elementValue.Attributes["minButtonSteer"].Value);
							playerCarVirtue[id-1,6]=(float)XmlConvert.ToDouble(elementValue.Attributes["N2OValue"].Value);						
							playerCarVirtue[id-1,7]=(float)XmlConvert.ToDouble(elementValue.Attributes["Gold"].Value);
						}
						else if(level==-1&&XmlConvert.ToInt32(elementValue.Attributes["level"].Value)==0)
						{
							// A saved level of -1 has no row of its own and takes the level 0
							// row's stats.
							playerCarVirtue[id-1,0]=(float)XmlConvert.ToDouble(elementValue.Attributes["maxSpeed"].Value);
							playerCarVirtue[id-1,1]=(float)XmlConvert.ToDouble(elementValue.Attributes["speedUp"].Value);
							playerCarVirtue[id-1,2]=(float)XmlConvert.ToDouble(elementValue.Attributes["maxGravitySteer"].Value);
							playerCarVirtue[id-1,3]=(float)XmlConvert.ToDouble(elementValue.Attributes["minGravitySteer"].Value);
							playerCarVirtue[id-1,4]=(float)XmlConvert.ToDouble(elementValue.Attributes["maxButtonSteer"].Value);
							playerCarVirtue[id-1,5]=(float)XmlConvert.ToDouble(elementValue.Attributes["minButtonSteer"].Value);
							playerCarVirtue[id-1,6]=(float)XmlConvert.ToDouble(elementValue.Attributes["N2OValue"].Value);		
							playerCarVirtue[id-1,7]=(float)XmlConvert.ToDouble(elementValue.Attributes["Gold"].Value);
						}
					}
					
				}
			}
		}
	}
	
	// update car Refit XML
	
	/// <summary>
	///  参数介绍：
	///  carid：表示改变的汽车
	///  carLevel：表示改变的汽车的等级=====0||1||2||3||4||5    ////  -1 表示购买汽车解锁
	/// </summary>
	/// <param name="carid">Identifier.</param>
	/// <param name="carLevel">Level.</param>
	public void updatecarRefitXML(int carid,int carLevel)
	{
		// Writes carLevel + 1 to every car element with this id: buyCarID passes -1 and stores 0,
		// and setCarValue passes the current level, so 2 becomes 3. The whole file is then reread
		// so playerCarVirtue reflects the change.
		XmlDocument xmlDoc=new XmlDocument();
		xmlDoc.XmlResolver=null;
		xmlDoc.Load(_updateReadxmlPath_Refit);
		XmlNodeList nodeList=xmlDoc.SelectSingleNode("data").ChildNodes;
		foreach(XmlNode xnl in nodeList)//遍历所有子节点
		{
			if(xnl.Name=="car"&&carid==XmlConvert.ToInt32(xnl.Attributes["id"].Value))
			{
				xnl.Attributes["level"].Value=(carLevel+1).ToString();	
			}
		}
		xmlDoc.Save(_updateReadxmlPath_Refit);
		readcarRefitXML();
		Debug.Log(playerCarVirtue[0,1]+"------------------------>");
	}
	
	/// <summary>
	/// Fills the preview array without touching saved data; if no row matches, the array keeps the
	/// values from the previous call.
	/// </summary>
	private void readCARDifferent(int carid,int carlevel)
	{
		XmlDocument xmlDoc=new XmlDocument();
		xmlDoc.XmlResolver=null;
		xmlDoc.Load(_updateReadxmlPath_Refit);
		XmlNodeList nodeList=xmlDoc.SelectSingleNode("data").ChildNodes;
		foreach(XmlNode element in nodeList)
		{
			if(element.Name=="car"&&carid==XmlConvert.ToInt32(element.Attributes["id"].Value))
			{
				foreach(XmlNode elementValue in element.ChildNodes)
				{
					if(elementValue.Name=="value"&&XmlConvert.ToInt32(elementValue.Attributes["level"].Value)==carlevel)
					{
						showCarLevelVirtue[0]=(float)XmlConvert.ToDouble(elementValue.Attributes["level"].Value);
						showCarLevelVirtue[1]=(float)XmlConvert.ToDouble(elementValue.Attributes["maxSpeed"].Value);
						showCarLevelVirtue[2]=(float)XmlConvert.ToDouble(elementValue.Attributes["maxGravitySteer"].Value);
						showCarLevelVirtue[3]=(float)XmlConvert.ToDouble(elementValue.Attributes["minGravitySteer"].Value);
						showCarLevelVirtue[4]=(float)XmlConvert.ToDouble(elementValue.Attributes["maxButtonSteer"].Value);
						showCarLevelVirtue[5]=(float)XmlConvert.ToDouble(elementValue.Attributes["minButtonSteer"].Value);
						showCarLevelVirtue[6]=(float)XmlConvert.ToDouble(elementValue.Attributes["N2OValue"].Value);
						showCarLevelVirtue[7]=(float)XmlConvert.ToDouble(elementValue.Attributes["speedUp"].Value);
						showCarLevelVirtue[8]=(float)XmlConvert.ToDouble(elementValue.Attributes["Gold"].Value);
					}	
				}
			}
		}
	}
	
	/// <summary>
	/// Copies row id - 1 into the shared playerCar array and returns that array, so each call
	/// overwrites what earlier callers hold; setApplyCar and getPlayerSteer read playerCar, so this
	/// must be called first for the intended car.
	/// </summary>
	public float[] getCarValue(int id)
	{
		for(int i=0;i<playerCar.Length;i++)
		{
			playerCar[i]=playerCarVirtue[id-1,i];
		}
		return playerCar;
	}
	
	/// <summary>
	/// At maxLevel nothing is written and false is returned; otherwise the level is raised by one
	/// and saved. No gold is checked or spent here.
	/// </summary>
	public bool setCarValue(int id)
	{		
		if(carsLevel[id-1]==maxLevel)
		{
			isLevelUp=false;
		}
		else
		{
			isLevelUp=true;
			updatecarRefitXML(id,carsLevel[id-1]);	
		}		
		return isLevelUp;
	}	
	
	/// <summary>
	/// Uses the stats last loaded by getCarValue, not the stats of car id.
	/// </summary>
	public void setApplyCar(int id)
	{
		applyCar=cars[id-1];
		PowerEngine power=applyCar.GetComponent<PowerEngine>();
		energyControl ec=applyCar.GetComponent<energyControl>();
		// The cast truncates, so a maxSpeed of 180.7 becomes 180.
		power.Maxspeed=(int)(playerCar[0]);
		Debug.Log(power.Maxspeed+"------------"+playerCar[0]);
		power.GearRatio[0]=(playerCar[1]);
		// Only the steer pair for the current control mode is written; the other pair keeps its
		// previous values on the engine.
		if(isgravity)
		{
			power._steer_max_android=(playerCar[2]);
			power._steer_min_android=(playerCar[3]);
		}
		else
		{
			power._steer_max_edit=(playerCar[4]);
			power._steer_min_edit=(playerCar[5]);
		}
		ec.danqi_First_Speed_Up=playerCar[6];
	}
	
	public void setApplyRoad(int id)
	{
		applyRunaway=runaways[id-1];
	}
	
	//读取游戏系统设置
	private void readSystemXML()
	{
		// roadId counts roadInfo elements in document order for maxLevelIsLock, while the mode
		// arrays are indexed by each road's id attribute.
		int roadId=0;
		XmlDocument xmlDoc=new XmlDocument();
		xmlDoc.XmlResolver=null;
		xmlDoc.Load(_updateReadxmlPath_SYSTEM);
		XmlNodeList nodeList=xmlDoc.SelectSingleNode("data").ChildNodes;
		foreach(XmlNode element in nodeList)
		{
			if(element.Name=="roadInfo")
			{
				int roadid=XmlConvert.ToInt32(element.Attributes["id"].Value);
				maxLevelIsLock[roadId]=XmlConvert.ToInt32(element.Attributes["MaxLevelIsLock"].Value);
				roadId++;
				
				// Restarts for each road, so a road's mode elements fill columns 0, 1, 2 and so
				// on, with at most 4 fitting.
				int levelId=0;
				foreach(XmlNode elementnode in element.ChildNodes)
				{
					if(elementnode.Name=="mode")
					{
						roadMode[roadid-1,levelId]=XmlConvert.ToInt32(elementnode.Attributes["modeID"].Value);
						roadLevel[roadid-1,levelId]=XmlConvert.ToInt32(elementnode.Attributes["levelID"].Value);
						isLevelLock[roadid-1,levelId]=XmlConvert.ToInt32(elementnode.Attributes["isLock"].Value);
						minLevelShowLevel[roadid-1,levelId]=XmlConvert.ToInt32(elementnode.Attributes["mapShowLevel"].Value);
						levelId++;
					}
				}
			}	
			
			if(element.Name=="controlMode")
			{
				// 0 selects tilt steering (isgravity true), and any other number selects button
				// steering.
				if(XmlConvert.ToInt32(element.InnerText)==0)
				{
					isgravity=true;
				}
				else
				{
					isgravity=false;
				}
			}
			if(element.Name=="soundVolume")
			{
				soundVolume=(float)XmlConvert.ToDouble(element.InnerText);
			}
			if(element.Name=="delicacy")
			{
				delicacy=(float)XmlConvert.ToDouble(element.InnerText);
			}
			if(element.Name=="selectCarID")
			{
				selectCarId=XmlConvert.ToInt32(element.InnerText);
			}
			if(element.Name=="golds")
			{
				goldCount=(float)XmlConvert.ToDouble(element.InnerText);
			}
			if(element.Name=="selectMaxMapID")
			{
				selectMapID=XmlConvert.ToInt32(element.InnerText);
			}
			if(element.Name=="leftdriftPosition"){
				drift_N2OPosition[0,0]=((float)XmlConvert.ToDouble(element.Attributes["x"].Value));
				drift_N2OPosition[0,1]=((float)XmlConvert.ToDouble(element.Attributes["y"].Value));
				
			}
			if(element.Name=="rightdriftPosition"){
				drift_N2OPosition[1,0]=((float)XmlConvert.ToDouble(element.Attributes["x"].Value));
				drift_N2OPosition[1,1]=((float)XmlConvert.ToDouble(element.Attributes["y"].Value));
				
			}

			if(element.Name=="leftN2OPosition"){
				drift_N2OPosition[2,0]=((float)XmlConvert.ToDouble(element.Attributes["x"].Value));
				drift_N2OPosition[2,1]=((float)XmlConvert.ToDouble(element.Attributes["y"].Value));
				
			}
			if(element.Name=="rightN2OPosition"){
				drift_N2OPosition[3,0]=((float)XmlConvert.ToDouble(element.Attributes["x"].Value));
				drift_N2OPosition[3,1]=((float)XmlConvert.ToDouble(element.Attributes["y"].Value));
				
			}
			if(element.Name=="helpTipTiltNum")
			{
				helpTipNum[0,0]=XmlConvert.ToInt32(element.Attributes["num"].Value);
			}
			if(element.Name=="helpTipTouchNum")
			{
				helpTipNum[1,0]=XmlConvert.ToInt32(element.Attributes["num"].Value);
			}
			if(element.Name=="helpTipNumber")
			{
				helpTipNumber=XmlConvert.ToInt32(element.InnerText);
			}
		}
	}
	
	/// <summary>
	/// Selectors: 1 control mode, 2 volume, 3 delicacy, 4 selected car, 5 gold, 6 selected map, 7
	/// road max-level locks, 8 all four drift and N2O positions, 9 both help tip counts, 10 help
	/// tip number. Each call loads, edits and saves the whole file, and an unknown selector saves
	/// it unchanged.
	/// </summary>
	private void updateSystemXML(int id)
	{
		int roadId=0;
		XmlDocument xmlDoc=new XmlDocument();
		xmlDoc.XmlResolver=null;
		xmlDoc.Load(_updateReadxmlPath_SYSTEM);
		XmlNodeList nodeList=xmlDoc.SelectSingleNode("data").ChildNodes;
		foreach(XmlNode element in nodeList)
		{
			switch(id)
			{
			case 1:
				if(element.Name=="controlMode")
				{
					if(isgravity)
					{
						element.InnerText="0";
					}
					else
					{
						element.InnerText="1";
					}
				}	
				break;
			case 2:
				if(element.Name=="soundVolume")
				{
					element.InnerText=XmlConvert.ToString(soundVolume);
				}
				break;
			case 3:
				if(element.Name=="delicacy")
				{
					element.InnerText=XmlConvert.ToString(delicacy);
				}
				break;
			case 4:
				if(element.Name=="selectCarID")
				{
					element.InnerText=selectCarId.ToString();
				}
				break;
			case 5:
				if(element.Name=="golds")
				{
					element.InnerText=XmlConvert.ToString(goldCount);
				}
				break;
			case 6:
				if(element.Name=="selectMaxMapID")
				{
					element.InnerText=selectMapID.ToString();
				}
				break;
			case 7:
				if(element.Name=="roadInfo")
				{
					// Walks roadInfo elements in document order, mirroring how readSystemXML
					// filled maxLevelIsLock.
					element.Attributes["MaxLevelIsLock"].Value=maxLevelIsLock[roadId].ToString();
					roadId++;
				}
				break;
			case 8:
				if(element.Name=="leftdriftPosition"){
					element.Attributes["x"].Value=XmlConvert.ToString(drift_N2OPosition[0,0]);
					element.Attributes["y"].Value=XmlConvert.ToString(drift_N2OPosition[0,1]);
				}
				if(element.Name=="rightdriftPosition"){
					element.Attributes["x"].Value=XmlConvert.ToString(drift_N2OPosition[1,0]);
					element.Attributes["y"].Value=XmlConvert.ToString(drift_N2OPosition[1,1]);				
				}
				
				if(element.Name=="leftN2OPosition"){
					element.Attributes["x"].Value=XmlConvert.ToString(drift_N2OPosition[2,0]);
					element.Attributes["y"].Value=XmlConvert.ToString(drift_N2OPosition[2,1]);					
				}
				if(element.Name=="rightN2OPosition"){
					element.Attributes["x"].Value=XmlConvert.ToString(drift_N2OPosition[3,0]);
					element.Attributes["y"].Value=XmlConvert.ToString(drift_N2OPosition[3,1]);					
				}
				break;
			case 9:
				if(element.Name=="helpTipTiltNum")
				{
					element.Attributes["num"].Value=(helpTipNum[0,0]).ToString();
				}
				if(element.Name=="helpTipTouchNum")
				{
					element.Attributes["num"].Value=(helpTipNum[1,0]).ToString();
				}
				break;
			case 10:
				if(element.Name=="helpTipNumber")
				{
					element.InnerText=helpTipNumber.ToString();
				}
				break;
			}
		}		
		xmlDoc.Save(_updateReadxmlPath_SYSTEM);
	}
	
	public int[,] getRoadMode()
	{
		return roadMode;
	}
	
	public int[,] getRoadLevel()
	{
		return roadLevel;
	}
	
	public int[,] getIsLevelLock()
	{
		return isLevelLock;
	}
	/// <summary>
	/// max matches a road's id attribute and min matches a mode element's id attribute; the mode is
	/// marked with isLock "1", and the file is reread so the arrays match it.
	/// </summary>
	public void setIsLevelLock(int max,int min)
	{
		XmlDocument xmlDoc=new XmlDocument();
		xmlDoc.XmlResolver=null;
		xmlDoc.Load(_updateReadxmlPath_SYSTEM);
		XmlNodeList nodeList=xmlDoc.SelectSingleNode("data").ChildNodes;
		foreach(XmlNode element in nodeList)
		{
			if(element.Name=="roadInfo"&&XmlConvert.ToInt32(element.Attributes["id"].Value)==max)
			{
				foreach(XmlNode elementnode in element.ChildNodes)
				{
					if(elementnode.Name=="mode"&&XmlConvert.ToInt32(elementnode.Attributes["id"].Value)==min)
					{
						elementnode.Attributes["isLock"].Value="1";
					}
				}
			}	
		}
		xmlDoc.Save(_updateReadxmlPath_SYSTEM);
		// The reread reloads every setting from disk, so drift positions changed in memory but not
		// yet saved are replaced by their stored values.
		readSystemXML();
	}
	
	public int[,] getMinMapShowLevel()
	{
		return minLevelShowLevel;
	}
	
	/// <summary>
	/// Indexed by id - 1 although filled in document order, so the result matches car id only when
	/// cars appear in id order.
	/// </summary>
	public int getCarShowLevel(int id)
	{
		return carShowLevel[id-1];
	}
	public int getCarLevel(int id)
	{
		return carsLevel[id-1];
	}
	public bool getIsGravity()
	{
		return isgravity;
	}
	public void setIsGravity(bool flag)
	{
		isgravity=flag;
		updateSystemXML(1);
	}
	public float getSoundVolume()
	{
		return soundVolume;
	}
	public void setSoundVolume(float volume)
	{
		soundVolume=volume;
		updateSystemXML(2);
	}
	public float getDelicacy()
	{
		return delicacy;
	}
	public void setDelicacy(float volume)
	{
		delicacy=volume;
		updateSystemXML(3);
	}
	
	public int getSelectCarID()
	{
		return selectCarId;
	}
	public void setSelectCarID(int id)
	{
		selectCarId=id;
		updateSystemXML(4);
	}
	/// <summary>
	/// Passes -1 so the stored level becomes 0, unlocking the car with its base stats.
	/// </summary>
	public void buyCarID(int id)
	{
		updatecarRefitXML(id,-1);
	}
	
	public int getSelectMapID()
	{
		return selectMapID;
	}
	public void setSelectMapID(int id)
	{
		selectMapID=id;
		updateSystemXML(6);
	}
	
	/// <summary>
	/// 获取车辆参数的  操控参数
	/// </summary>
	/// <returns>The player steer.</returns>
	public float[] getPlayerSteer()
	{
		// Copies playerCar entries 2 to 5: tilt max and min steer, then button max and min steer.
		for(int i=0;i<playerCarSteer.Length;i++)
		{
			playerCarSteer[i]=playerCar[i+2];
		}
		return playerCarSteer;
	}
	
	public float getGolds()
	{
		return goldCount;
	}
	public void setGlods(float count)
	{
		goldCount=count;
		updateSystemXML(5);
	}
	
	public bool loseGlods(int count)
	{
		// With 100 gold, a cost of 120 returns false and saves nothing, while a cost of 80 leaves
		// 20 and saves it.
		if(goldCount>=count)
	    {
			goldCount-=count;
			updateSystemXML(5);
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Returns the shared preview array, which the next call overwrites.
	/// </summary>
	public float[] getShowCar(int carID,int carLevel)
	{
		readCARDifferent(carID,carLevel);
		return showCarLevelVirtue;
	}
	
	public void setMaxLevelIsLock(int id,int flag)
	{
		// id is 1-based, and selector 7 rewrites every road's value from the array.
		maxLevelIsLock[id-1]=flag;
		updateSystemXML(7);
	}
	public int[] getMaxLevelIsLock()
	{
		return maxLevelIsLock;
	}
	
	/// <summary>
	/// These purchase flags live only in memory and are not written to any file.
	/// </summary>
	public void setIsBuyEnergy(bool flag)
	{
		isFillupN2O=flag;
	}
	public bool getIsBuyEnergy()
	{
		return isFillupN2O;
	}
	
	public void setIsBuyTwoEnergy(bool flag)
	{
		isBuyTwoEnergy=flag;
	}
	
	public bool getIsBuyTwoEnergy()
	{
		return isBuyTwoEnergy;
	}
	
	public void setIsBuyTwoGolds(bool flag)
	{
		isBuyTwoGolds=flag;
	}
	public bool getIsBuyTwoGolds()
	{
		return isBuyTwoGolds;
	}
	
	/// <summary>
	/// Rows are left drift, right drift, left N2O and right N2O; columns are x and y.
	/// </summary>
	public float[,] drift_N2OPosition;
	//method for lefr driftposition
	public void setLeftDriftPosition(float x,float y)
	{
		// Changes memory only; the value is saved when setRightN2OPosition runs.
		drift_N2OPosition[0,0]=x;
		drift_N2OPosition[0,1]=y;
	}
	public float[] LD;
	/// <summary>
	/// Returns the shared LD array, which later calls overwrite.
	/// </summary>
	public float[] getLeftDriftPosition()
	{
		LD[0]=drift_N2OPosition[0,0];
		LD[1]=drift_N2OPosition[0,1];
		return LD;	
	}
	//method for right driftposition
	public void setRightDriftPosition(float x,float y)
	{
		drift_N2OPosition[1,0]=x;
		drift_N2OPosition[1,1]=y;
	}
	public float[] RD;
	public float[] getRightDriftPosition()
	{
		RD[0]=drift_N2OPosition[1,0];
		RD[1]=drift_N2OPosition[1,1];
		return RD;	
	}
	
	// method for left N2OPosition
	public void setLeftN2OPosition(float x,float y)
	{
		drift_N2OPosition[2,0]=x;
		drift_N2OPosition[2,1]=y;
	}
	public float[] LN;
	public float[] getLeftN2OPosition()
	{
		LN[0]=drift_N2OPosition[2,0];
		LN[1]=drift_N2OPosition[2,1];
		return LN;	
	}
	// method for right N2oPosition
	public void setRightN2OPosition(float x,float y)
	{
		drift_N2OPosition[3,0]=x;
		drift_N2OPosition[3,1]=y;
		// Selector 8 writes all four positions, so calling this setter last saves the earlier set
		// calls as well.
		updateSystemXML(8);
		
	}
	public float[] RN;
	public float[] getRightN2OPosition()
	{
		RN[0]=drift_N2OPosition[3,0];
		RN[1]=drift_N2OPosition[3,1];
		return RN;	
	}
	
	public int getGameCircle()
	{
		return AI_Car_Run_Circle;
	}
	public int getCarsNum()
	{
		return _ai_car_count;
	}
	/// <summary>
	/// Overrides the car count until the next readAIXML reads npcNum.
	/// </summary>
	public void setDieOutModeCarsNum(int num)
	{
		_ai_car_count = num;
	}
	public int [,] helpTipNum;
	public int getHelpTipNum(int id)
	{
		return helpTipNum[id-1,0];
	}
	/// <summary>
	/// id 1 is the tilt tip count and id 2 the touch tip count; both are saved together.
	/// </summary>
	public void addHelpTipNum(int id)
	{
		helpTipNum[id-1,0]++;
		updateSystemXML(9);
	}
	public int helpTipNumber;
	public int getHelpTipNumber()
	{
		return helpTipNumber;
	}
	public void addHelpTipNumber()
	{
		helpTipNumber++;
		// Cycles through 1 to 7: from 7 the count becomes 8 and wraps to 1.
		if(helpTipNumber>7)
		{
			helpTipNumber=1;
		}
		updateSystemXML(10);
	}
}
