// The engine's part: builds, with the stand-in's objects, what each scene of the game would hold
// (objects, components and the fields the inspector would set; art is left blank). Public so
// that tests/ builds its scenes through the same code.
using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Each method builds one screen's objects, fills the fields its script reads, and returns that
/// script. PlayGame also depends on the order of its steps.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The parent is set before localPosition, so the position is relative to the parent; the
    /// default is Vector3.zero.
    /// </summary>
    public static GameObject Child(string name, Transform parent, Vector3 localPosition = default(Vector3))
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        return go;
    }

    public static T Widget<T>(string name, Transform parent) where T : Component, new()
    {
        return Child(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Names get the index as suffix, "Label-Rank0", "Label-Rank1", and array order is the index
    /// the screens use.
    /// </summary>
    static T[] Widgets<T>(string name, Transform parent, int count) where T : Component, new()
    {
        T[] all = new T[count];
        for (int i = 0; i < count; i++) all[i] = Widget<T>(name + i, parent);
        return all;
    }

    /// <summary>
    /// Inactive template: PlayGame instantiates copies and activates only those.
    /// </summary>
    static GameObject Placeholder(string name, Transform parent)
    {
        GameObject car = Child(name, parent);
        car.SetActive(false);
        return car;
    }

    /// <summary>Scene "Cover": the object that lives through every scene, with saveData and audiocontrol.</summary>
    public static saveData Cover(string saveFolder)
    {
        Application.loadedLevelName = "Cover";
        // Both data paths point to the save folder; streaming assets are read from
        // "StreamingAssets" beside the program.
        Application.dataPath = Application.persistentDataPath = saveFolder;
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        GameObject go = new GameObject("GameData");
        saveData data = go.AddComponent<saveData>();
        data.cars = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            data.cars[i] = Placeholder("Car" + (i + 1), go.transform);
            // Each car template carries the PowerEngine (with a one-entry GearRatio) and
            // energyControl that PlayGame later takes back from the copy with GetComponent.
            data.cars[i].AddComponent<PowerEngine>().GearRatio = new float[1];
            data.cars[i].AddComponent<energyControl>();
        }
        data.AI_car = new GameObject[3];
        for (int i = 0; i < 3; i++) data.AI_car[i] = Placeholder("AI_Car" + (i + 1), go.transform);
        data.runaways = new GameObject[6];
        // Six tracks, matching the 1-based map ids from 1 to 6 that the session sets before each
        // race.
        for (int i = 0; i < 6; i++) data.runaways[i] = Placeholder("Track" + (i + 1), go.transform);
        go.AddComponent<audiocontrol>();
        return data;
    }

    public static NGUI_DATA_Hall Hall()
    {
        NGUI_DATA_Hall hall = new GameObject("Hall").AddComponent<NGUI_DATA_Hall>();
        hall.playerName = Widget<UILabel>("Label-Name", hall.transform);
        hall.playerMoney = Widget<UILabel>("Label-Money", hall.transform);
        hall.carInCenter = Child("CarInCenter", hall.transform).transform;
        return hall;
    }

    public static NGUI_Opration Settings()
    {
        NGUI_Opration set = new GameObject("Setting").AddComponent<NGUI_Opration>();
        set.m_controlButton = Widgets<UIToggle>("Toggle-Control", set.transform, 2);
        set.m_sensitivity = Widget<UISlider>("Slider-Sensitivity", set.transform);
        set.m_voice = Widget<UISlider>("Slider-Voice", set.transform);
        // Two buttons each for sensitivity and volume; the settings screen's code decides which
        // index raises and which lowers.
        set.m_sensitivityButton = Widgets<UIButton>("Button-Sensitivity", set.transform, 2);
        set.m_voiceButton = Widgets<UIButton>("Button-Voice", set.transform, 2);
        return set;
    }

    static GameObject Dialog(string name, Transform parent)
    {
        GameObject go = Child(name, parent);
        // The dialog starts invisible, and its tween also starts from alpha 0.
        go.AddComponent<UISprite>().alpha = 0;
        TweenAlpha tween = go.AddComponent<TweenAlpha>();
        tween.from = 0;
        return go;
    }

    public static NGUI_DATA_CarFactory Garage()
    {
        NGUI_DATA_CarFactory f = new GameObject("CarFactory").AddComponent<NGUI_DATA_CarFactory>();
        Transform t = f.transform;
        f.m_CarName = Widget<UILabel>("Label-CarName", t);
        f.m_properties = Widgets<UIProgressBar>("Bar-Property", t, 4);
        f.m_upProperties = Widgets<UIProgressBar>("Bar-UpProperty", t, 4);
        f.m_propertiesValue = Widgets<UILabel>("Label-Property", t, 4);
        // Five level toggles, each with the "Label-MoneyLV" and "Sprite-Lock" children the session
        // finds by name, and the BoxCollider it checks before pressing an upgrade.
        f.m_conversionSet = Widgets<UIToggle>("Toggle-LV", t, 5);
        foreach (UIToggle lv in f.m_conversionSet)
        {
            Widget<UILabel>("Label-MoneyLV", lv.transform);
            Widget<UISprite>("Sprite-Lock", lv.transform);
            lv.gameObject.AddComponent<BoxCollider>();
        }
        f.m_propSet = Widgets<UIToggle>("Toggle-Prop", t, 3);
        f.m_buyAndTakeIn = Widgets<UIButton>("Button-BuyTakeIn", t, 2);
        f.m_buyCarMoney = Widget<UILabel>("Label-BuyMoney", t);
        f.m_notEnoughMoney = Dialog("Dialog-NotEnoughMoney", t);
        f.m_buySuccess = Dialog("Dialog-BuySuccess", t);
        f.m_carLevel = Widget<UISprite>("Sprite-CarLevel", t);
        return f;
    }

    public static NGUI_Quit Quit()
    {
        NGUI_Quit quit = new GameObject("Quit").AddComponent<NGUI_Quit>();
        quit.m_panelExit = Child("Panel-Exit", quit.transform);
        // The exit panel starts hidden; the session reads activeSelf after each Escape.
        quit.m_panelExit.SetActive(false);
        return quit;
    }

    /// <summary>What the race scene holds, for the session and the tests to drive.</summary>
    public class Race
    {
        public GameObject car, road, leftSide, rightSide, finish;
        public PowerEngine power;
        public energyControl energy;
        public selfAttribute self;
        public gameMode mode;
        public NGUI_DATA_OutCar hud;
        public daojishi countdown;
        public GameObject[] opponents;
        public WheelCollider[] wheels;

        /// <summary>One frame of what the physics would give: the wheels turn at this rpm while the race runs, the car moves at its speed, and crossing the finish line (300 m on) is reported to it and takes it back to the lap's start.</summary>
        public void Move(float rpm)
        {
            // Once gameMode ends the race the wheels read 0 rpm, whatever rpm is passed.
            foreach (WheelCollider w in wheels) w.rpm = mode.isGameOver ? 0 : rpm;
            // currentspeed / 3.6 turns km/h into m/s, e.g. 108 becomes 30. The car is moved by
            // this velocity times Time.deltaTime.
            Vector3 v = car.transform.forward * (power.currentspeed / 3.6f);
            car.GetComponent<Rigidbody>().velocity = v;
            car.transform.position += v * Time.deltaTime;
            // The finish sits at world z 300. Passing it reports the crossing, then moves the car
            // 300 m back, e.g. z 300.4 becomes 0.4, so each lap is 300 m.
            if (car.transform.position.z > finish.transform.position.z)
            {
                Cross(car);
                car.transform.position -= new Vector3(0, 0, 300);
            }
        }

        /// <summary>The finish line's trigger, as this car enters it.</summary>
        public void Cross(GameObject who)
        {
            // SendMessage calls OnTriggerEnter on every script of the car that has it.
            who.SendMessage("OnTriggerEnter", finish.GetComponent<Collider>());
        }

        /// <summary>A new trigger box with this tag, as the player's car enters it.</summary>
        public void Touch(string tag)
        {
            // The box is named after its tag, sits at the origin with a 1 m cube collider and no
            // parent, and stays in the scene after the message.
            car.SendMessage("OnTriggerEnter", Box(tag, tag, Vector3.zero, new Vector3(1, 1, 1)).GetComponent<Collider>());
        }
    }

    /// <summary>
    /// Each name becomes an object tagged "musiceffect" and registered with Host under that name.
    /// </summary>
    public static readonly string[] Sounds = { "bmg_meun", "Engine_march", "tire_brake_concrete", "speed_Danqi", "crash_impact", "countdown_3", "countdown_2", "countdown_1", "countdown_go" };

    /// <summary>Scene "playGame" for a mode and a level: the selected car, the chosen track with its road, sides and finish line, the opponents, the rules, the camera, the countdown, the sounds and the HUD.</summary>
    public static Race PlayGame(int modeNum, int level)
    {
        Application.loadedLevelName = "playGame";
        // The mode number is static and set before gameMode exists; its Update and isVictory read
        // it.
        gameMode.game_Mode_num = modeNum;
        saveData data = saveData.getInstance();
        // AI values, car values and the applied car are set up before anything is instantiated
        // from them.
        data.setAICarValue(level);
        int carId = data.getSelectCarID();
        data.getCarValue(carId);
        data.setApplyCar(carId);

        Race r = new Race();
        // The copy of the inactive car template stays inactive while its parts are added. It is
        // only activated at the end of this block, so its scripts start with every field filled.
        r.car = (GameObject)Object.Instantiate(data.applyCar);
        r.car.tag = "Player";
        r.car.transform.position = data.carPoint;
        r.car.transform.localEulerAngles = data.carRotation;
        r.car.AddComponent<Rigidbody>().mass = 1500;
        r.power = r.car.GetComponent<PowerEngine>();
        r.power._mass = Child("Mass", r.car.transform, new Vector3(0, -0.3f, 0)).transform;
        r.wheels = new WheelCollider[4];
        for (int i = 0; i < 4; i++)
        {
            // i = 0 and 1 are the front wheels at z 1.3 (left x -0.8, right 0.8), and 2 and 3 are
            // the rear wheels at z -1.3; Wheel_Front and Wheel_Near follow this order.
            Vector3 at = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0, i < 2 ? 1.3f : -1.3f);
            // The turning wheel is nested under its own parent, and its collider is a separate
            // child of the car at the same spot.
            r.power.Wheels[i] = Child("Wheel" + i, Child("WheelParent" + i, r.car.transform, at).transform);
            r.wheels[i] = Child("WheelCollider" + i, r.car.transform, at).AddComponent<WheelCollider>();
            r.wheels[i].radius = 0.4f;
        }
        r.power.Wheel_Front = new[] { r.wheels[0], r.wheels[1] };
        r.power.Wheel_Near = new[] { r.wheels[2], r.wheels[3] };
        // A straight curve: 0 maps to 0 and 1 to 1.
        r.power.ac = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        r.power.raydistance = 3;
        r.power.rightdir = 3;
        r.power.forwarddir = 2;
        r.power._perfect_RuningTime = 10;
        r.energy = r.car.GetComponent<energyControl>();
        r.energy.yellowMaterial = new Material();
        r.energy.blueMaterial = new Material();
        r.energy.perfect_Drive_Value = 10;
        for (int i = 0; i < 2; i++)
        {
            GameObject fire = Child("N2O_Fire" + i, r.car.transform);
            fire.AddComponent<ParticleSystem>();
            fire.AddComponent<Renderer>();
        }
        // gameMode's Awake looks up the "Player" object's selfAttribute, so the tag and this
        // component must exist before gameMode is created further down.
        r.self = r.car.AddComponent<selfAttribute>();
        r.car.AddComponent<changeSpeed>();
        r.car.SetActive(true);

        data.setApplyRoad(data.getSelectMapID());
        Transform track = ((GameObject)Object.Instantiate(data.applyRunaway)).transform;
        track.gameObject.SetActive(true);
        // Box sets world positions after parenting. The road is 12 m wide with its top at y 0, and
        // the sides at x ±7, 2 m thick, start at x ±6, its edges. Both run 10000 m.
        r.road = Box("Road", "road", new Vector3(0, -0.5f, 0), new Vector3(12, 1, 10000), track);
        r.leftSide = Box("LeftSide", "leftSide", new Vector3(-7, 1, 0), new Vector3(2, 4, 10000), track);
        r.rightSide = Box("RightSide", "rightSide", new Vector3(7, 1, 0), new Vector3(2, 4, 10000), track);
        r.finish = Box("FinishLine", "zhongdian", new Vector3(0, 1, 300), new Vector3(12, 4, 1), track);
        // A trigger 300 m ahead on layer 2, Unity's built-in Ignore Raycast layer.
        r.finish.GetComponent<BoxCollider>().isTrigger = true;
        r.finish.layer = 2;

        // applyAICar and AICarPoint need at least AI_Car_Count entries each.
        r.opponents = new GameObject[data.AI_Car_Count];
        for (int i = 0; i < data.AI_Car_Count; i++)
        {
            r.opponents[i] = (GameObject)Object.Instantiate(data.applyAICar[i]);
            r.opponents[i].tag = "AI";
            r.opponents[i].transform.position = data.AICarPoint[i];
            r.opponents[i].AddComponent<Rigidbody>().mass = 6000;
            r.opponents[i].AddComponent<selfAttribute>();
            r.opponents[i].SetActive(true);
        }

        // Created after the player car, since its Awake needs it.
        r.mode = new GameObject("GameMode").AddComponent<gameMode>();
        GameObject cam = new GameObject("Main Camera");
        cam.AddComponent<Camera>();
        cam.AddComponent<SmoothFollow>().target = r.car.transform;

        GameObject countdown = new GameObject("Countdown");
        r.countdown = countdown.AddComponent<daojishi>();
        // Order is 3, 2, 1, GO, so index 3 is the "GO" the session checks.
        r.countdown.index = new[] { Child("3", countdown.transform), Child("2", countdown.transform), Child("1", countdown.transform), Child("GO", countdown.transform) };
        GameObject mask = new GameObject("CameraMask");
        mask.tag = "cameramask";
        // The mask has a sprite, an alpha tween from 0 and a collider; the session reads its alpha
        // and collider size after the countdown.
        mask.transform.position = new Vector3(0, 1000, 0);
        mask.AddComponent<UISprite>();
        mask.AddComponent<TweenAlpha>().from = 0;
        mask.AddComponent<BoxCollider>();

        foreach (string name in Sounds)
        {
            GameObject sound = new GameObject(name);
            sound.tag = "musiceffect";
            sound.AddComponent<AudioSource>();
            Host.Register(name, sound);
        }

        // Built last, after the gameMode whose Awake sets the instance the HUD asks for in Start.
        r.hud = Hud();
        return r;
    }

    public static GameObject Box(string name, string tag, Vector3 position, Vector3 size, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        // The parent is set before the position, and the position is world space; a null parent
        // leaves the box at the root.
        go.transform.parent = parent;
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    static NGUI_DATA_OutCar Hud()
    {
        NGUI_DATA_OutCar hud = new GameObject("UI Root (OutCar)").AddComponent<NGUI_DATA_OutCar>();
        Transform t = hud.transform;
        hud.m_Speed = Widget<UILabel>("Label-Speed", t);
        hud.m_Rank = Widgets<UILabel>("Label-Rank", t, 2);
        hud.m_Round = Widgets<UILabel>("Label-Round", t, 2);
        // m_Round[0] starts as "1"; the session prints it as the number after the slash of the
        // lap.
        hud.m_Round[0].text = "1";
        hud.m_Time = Widgets<UILabel>("Label-Time", t, 6);
        hud.m_N2OBar = Widgets<UITexture>("Texture-N2OBar", t, 2);
        // These textures and the label below are held in no field; only their names tell them
        // apart.
        foreach (string name in new[] { "Texture-N2O_-1", "Texture-N2O_0", "Texture-N2O_0_1" }) Widget<UITexture>(name, t);
        Widget<UILabel>("Label-DoubleN2O", t);
        hud.Sprite_Top = Child("Sprite_Top", t);
        hud.Sprite_Top.AddComponent<TweenPosition>();
        hud.Sprite_Top.AddComponent<TweenScale>();
        hud.Sprite_Bottom = Child("Sprite_Bottom", t);
        hud.Sprite_Bottom.AddComponent<TweenPosition>();
        hud.IsControlButton = Child("Control-Button", t);
        hud.IsControlGravity = Child("Control-Gravity", t);
        // Four buttons and four sprites, under the button control root only.
        hud.ControlButtonSet = Widgets<UIButton>("Button-Control", hud.IsControlButton.transform, 4);
        hud.ControlSpriteSet = Widgets<UISprite>("Sprite-Control", hud.IsControlButton.transform, 4);
        hud.TargetByMode = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Five target labels, one per mode, all hidden; the index is the mode number minus 1.
            hud.TargetByMode[i] = Widget<UILabel>("Label-Target" + (i + 1), t).gameObject;
            hud.TargetByMode[i].SetActive(false);
        }
        // Sits under index 3, the label of mode 4.
        Widget<UILabel>("Label-NeedMeters", hud.TargetByMode[3].transform);
        hud.m_helpTip = Child("HelpTip", t);
        Child("Tip-Tilt", hud.m_helpTip.transform);
        Child("Tip-Touch", hud.m_helpTip.transform);
        // The tip and its two children start hidden.
        hud.m_helpTip.SetActive(false);
        hud.m_pauseButton = Widget<UIButton>("Button-Pause", t);
        GameObject pausePanel = Child("Panel-Pause", t);
        pausePanel.AddComponent<TweenScale>().from = Vector3.zero;
        // The pause button's tween plays the pause panel, whose scale starts from zero.
        hud.m_pauseButton.gameObject.AddComponent<UIPlayTween>().tweenTarget = pausePanel;
        return hud;
    }

    /// <summary>The result panel of the race scene.</summary>
    public static NGUI_DATA_Settle Settle()
    {
        NGUI_DATA_Settle s = new GameObject("UI Root (Settle)").AddComponent<NGUI_DATA_Settle>();
        Transform t = s.transform;
        // Two labels, printed by the session as the two parts of the run time around a colon.
        s.runTime = Widgets<UILabel>("Label-RunTime", t, 2);
        s.shiftMeters = Widget<UILabel>("Label-ShiftMeters", t);
        s.awardMoney = Widget<UILabel>("Label-Award", t);
        s.Ranking_Num = Widget<UILabel>("Label-Ranking", t);
        s.Victory = Child("Victory", t);
        s.Failed = Child("Failed", t);
        s.m_WinFont = Widget<UILabel>("Label-Win", t);
        s.m_FailedFont = Widget<UILabel>("Label-Failed", t);
        return s;
    }
}
