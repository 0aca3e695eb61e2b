/*
 * Drives a player car with Unity wheel colliders. It reads tilt steering, sets motor torque from
 * the car's speed, caps speed, swaps wheel friction for drifting, keeps the car on the road with
 * raycasts and spins the visible wheel meshes. Start caches components and settings, Update picks
 * the steering range and measures drift distance, and each physics step schedules gamestart.
 * gamestart runs input, wheel spin, torque, speed, steering, friction, the perfect-run timer and
 * ray checks in that order. Drift state, the speed cap, the can-run flag and the drift distance
 * are static, so every instance and other classes share them.
 */
using UnityEngine;

public class PowerEngine : MonoBehaviour {

    /// <summary>
    /// Its local position becomes the rigidbody's center of mass in Start, so it must be a child
    /// placed in the car's local space.
    /// </summary>
    public Transform _mass;

    //控制轉向輪
    public WheelCollider[] Wheel_Front = new WheelCollider[2];
    /// <summary>
    /// Second collider pair. These get the same friction curves and suspension spring as the front
    /// pair but never motor torque.
    /// </summary>
    public WheelCollider[] Wheel_Near=new WheelCollider[2];
    /// <summary>
    /// Visible wheel meshes, each turned relative to its parent. Indices 0 and 1 are the ones yawed
    /// while drifting.
    /// </summary>
    public GameObject[] Wheels=new GameObject[4];



    private float _steerAngle;
    /// <summary>
    /// Filled every Update from the android pair when tilt control is on, or from the edit pair
    /// otherwise.
    /// </summary>
    private float _steer_min;
    private float _steer_max;
    public float _steer_min_edit=2;
    public float _steer_max_edit=7;
    public float _steer_min_android=2;
    public float _steer_max_android=9;

    public float _DragScale=250;
    /// <summary>
    /// Speed in km/h worked out from the first front collider's rpm and clamped to 0..Maxspeed.
    /// </summary>
    public int currentspeed;
    public float _steershow=25;
    public int Maxspeed=250;
    /// <summary>
    /// Degrees added to the steer angle captured when a drift starts.
    /// </summary>
    public float _driftvalue=100;
    public float _perfect_RuningTime;
    /// <summary>
    /// Static copy of Maxspeed made in Awake. The nitro and top-speed checks in gamestart compare
    /// against this copy.
    /// </summary>
    public static int _Maxspeed;
    /// <summary>
    /// Set only by RayEvent: true while the downward ray hits a collider tagged "road".
    /// </summary>
    public static bool _CanRun;
    public float _currentsteer;
    private selfAttribute self;
    private energyControl ec;
    /// <summary>
    /// Steering input in roughly -1..1 times Sensitivityscale, written only by the tilt branch of
    /// gamestart.
    /// </summary>
    [HideInInspector]
    public float _ishorizontal;

    /// <summary>
    /// Straight-line distance from the recorded drift start to the car, refreshed in Update.
    /// </summary>
    public static float driftdistance;

    public float Sensitivityscale = 2;

    public bool Isgravity = true;
    private bool showHelpOver;

    /// <summary>
    /// Torque bonus added to both ends of the ShiftGear range.
    /// </summary>
    public static float _speedupScale = 0;


    /// <summary>
    /// Heading to hold while the tilt is inside the dead zone. It is refreshed whenever the tilt
    /// leaves that zone.
    /// </summary>
    float rotationY = 0f;
    #region 引擎參數宣告

    //引擎修改器模組

    public float[] GearRatio;//解決換檔時加速抖動 不同檔位的引擎輸出馬力

    /// <summary>
    /// 引擎動態校正 以轉速作為最大值和最小值進行校正
    /// </summary>
    [HideInInspector]
    public float MaxEngineRPM=3000;
    [HideInInspector]
    public float MinEngineRPM=1000;
    public int currentGear;
    public float EngineTorgue=600;
    public float EngineRPM;
    public float _accelerateScale;
    public AnimationCurve ac;//加速曲線作為方向估算
    float t1;
    float t2;
    /// <summary>
    /// Only slot 0 is written: it takes the elapsed run time while the front wheel turns under 700
    /// rpm.
    /// </summary>
    public float[] _timearray = new float[4];

    /// <summary>
    /// 當處在1檔位1000轉的時候 計算輸出扭力所需的時間
    /// </summary>
    public float _time;   //檔位1時為0-25KM/H 的時間
    private bool isrecord;
    private int appGear;
    private WheelFrictionCurve wfc;

    #endregion

    #region 漂移修改器模組
    public static bool isDrifting;
    /// <summary>
    /// 0 until the first drift frame records the start position, then 1, so the position is taken
    /// once per drift.
    /// </summary>
    float _driftingtag;

    public float previousrpm;

    #region 反向漂移參數修改器

    //輪地摩擦系數
    WheelFrictionCurve _wfc;
    /// <summary>
    /// Grip used on every wheel when not drifting. During a drift it is the ceiling from which
    /// sideways grip is lowered.
    /// </summary>
    public float wheel_extremum=300;
    public float wheel_asymptote=150;
    public float wheel_Min_asymptote=50;//輪地最小摩擦系數
    public float wheel_Min_extremum=100;
    public float driftscale;
    /// <summary>
    /// Seconds of zero steering input during a drift. Past 0.25 s the drift ends.
    /// </summary>
    float _switch_drifting_time;
    /// <summary>
    /// Forward friction used only while drifting. wfc_initialize sets its slip points and
    /// stiffness, and UpdateFriction sets its values.
    /// </summary>
    WheelFrictionCurve wfc_forward;
    #endregion

    //獲取漂移距離參數
    Vector3 _startDriftpos;
    Vector3 _enddriftpos;

    //指定漂移方向
    public Transform _driftdirection;
    
    //漂移時間
    float drifttime;//最大時間取決於最大轉向角度和載具的靈敏度
    #endregion

    #region Wheels Roll Setting
    float RotationValue = 0.0f;
    #endregion

    //Travel Event
    public float _tt;
    public float raydistance;
    public float ray_side_distance;
    public float rightdir;
    public float forwarddir;


    /// <summary>
    /// Rebuilt on each Run call and assigned to all four colliders.
    /// </summary>
    JointSpring js;

    void Awake()
    {
        // Runs before any Start, so other components can read the cap in their own Start.
        _Maxspeed = Maxspeed;
    }

	void Start () {
        setSensitivityAndGravity();
        //初始化wheelfriction摩擦曲線
        wfc_initialize();
        // Setting the center of mass from _mass changes how the body tips in turns and under the
        // downward forces of Mass2down.
        rigidbody.centerOfMass = _mass.localPosition;
        ec = this.GetComponent<energyControl>();
        self = this.GetComponent<selfAttribute>();
        // Static handle returned by getInstance. It stays null until Start runs, and the last
        // instance to start wins.
        m_PowerEngine = this;
        
        rotationY = transform.localEulerAngles.y;
	}

    private void setSensitivityAndGravity()
    {
        Sensitivityscale = saveData.getInstance().getDelicacy();
        Isgravity = saveData.getInstance().getIsGravity();
    }
	
   
     void Update()
    {
         // While the game is paused the settings screen may change sensitivity or the control
         // mode, so they are read again each frame.
         if (Time.timeScale == 0)
         {
             setSensitivityAndGravity();
         }

         if (Isgravity)
         {
             _steer_min = _steer_min_android;
             _steer_max = _steer_max_android;
         }
         else
         {
             _steer_min = _steer_min_edit;
             _steer_max = _steer_max_edit;
         }

         // While a drift has a recorded start, the distance grows with the car's motion.
         if (_startDriftpos!=Vector3.zero&&isDrifting)//開始漂移了之後有個起始位置
         {
             driftdistance = Vector3.Distance(_startDriftpos, this.transform.position);
         }
         // Only cleared when no start was ever recorded. Otherwise the last value stays after the
         // drift ends.
         if (_startDriftpos==Vector3.zero && !isDrifting)
         {
             driftdistance = 0;
         }
    }

    
    void FixedUpdate()
    {
        // Each physics step schedules one gamestart call GlobalVariate.delaytime seconds later, so
        // the driving logic runs that long after the step that queued it.
        Invoke("gamestart", GlobalVariate.delaytime);
    }

    void helpShow()
    {
        // Runs its check once: showHelpOver is set even when no tip is shown. Counter 1 is for
        // tilt control and counter 2 for the other mode, and the tip shows while that counter is
        // below 2.
        if (!showHelpOver)
        {
            if (saveData.getInstance().getIsGravity())
            {
                //如果是重力控制
                if (saveData.getInstance().getHelpTipNum(1) < 2)
                {
                    NGUI_DATA_OutCar.isShowHelpTip = true;
                }
            }
            else
            {
                if (saveData.getInstance().getHelpTipNum(2) < 2)
                {
                    NGUI_DATA_OutCar.isShowHelpTip = true;
                }
            }
            showHelpOver = true;
        }
    }

    void gamestart()
    {
        Invoke("helpShow", 1);

        float key_WS = Input.GetAxis("Vertical");//W S KEY
        if (Isgravity)//如果為重力控制
        {
            float t = Input.acceleration.x;//-1 1
            // A tilt within ±0.05 counts as straight: steering is zeroed and the yaw snaps back to
            // the stored heading. A reading of exactly ±0.05 matches neither test, so the previous
            // steering stays.
            if ( t> -0.05f && t < 0.05f)
            {
                _ishorizontal = 0;
                this.transform.rotation = Quaternion.Euler(new Vector3(this.transform.localEulerAngles.x, rotationY, this.transform.localEulerAngles.z));
               
            }
            if (t < -0.05f || t > 0.05f)
            {
                _ishorizontal = Input.acceleration.x * Sensitivityscale;


                rotationY = transform.localEulerAngles.y;
            }
        }


        // Wheel meshes spin from the body's velocity, so they turn even when no torque is applied.
        WheelRoll(_ishorizontal);//wheel collider motorTorgue roll, steerAngleRoll

        // Drift-free driving below the cap. Torque is applied only on a road surface and while the
        // lap count is under the lap limit, and any leftover brake is released.
        if (currentspeed < Maxspeed && !gameMode.getInstance().isGameOver)
        {
            rigidbody.drag = 0;
            if (_CanRun && self.circleCount < self.run_circle)
            {

                Run(key_WS);

                if (Wheel_Front[0].brakeTorque > 0)
                {
                    BrakeCar(false);
                }
            }

            if (gameMode.getInstance().isGameOver && Wheel_Front[0].brakeTorque >= 10)
            {
                for (int i = 0; i < Wheel_Front.Length; i++)
                {
                    Wheel_Front[i].brakeTorque = 1000;
                    Wheel_Near[i].brakeTorque = 1000;
                }
            }



        }

        // Adds 500 brake torque to the front wheels on every call after game over, so braking
        // keeps building.
        if (gameMode.getInstance().isGameOver)
        {
            for (int i = 0; i < Wheel_Front.Length; i++)
            {
                Wheel_Front[i].brakeTorque += 500;
            }
        }

        /***開啟氮氣時候占有控制***/
        if (energyControl.getInstance().energy_second || energyControl.getInstance().energy_first)
        {
            // Because currentspeed is clamped to Maxspeed, this strict test can only pass when the
            // static _Maxspeed is below Maxspeed. The front brakes are then set to 85% of the
            // current motor torque.
            if (currentspeed > _Maxspeed)
            {
                //氮氣時候的拖拽達到最大值，要進行降速
                EngineTorgue = 0;
                Wheel_Front[0].brakeTorque = Wheel_Front[0].motorTorque * 0.85f;
                Wheel_Front[1].brakeTorque = Wheel_Front[1].motorTorque * 0.85f;
            }
        }else if(currentspeed>=_Maxspeed)//此時到達了最大速度 阻力=運行路面摩擦阻力和空氣阻力
        {
            // Run is skipped at the limit, so the torque it left on the driven wheels is cut here.
            EngineTorgue = 0;
            Wheel_Front[0].motorTorque = EngineTorgue;
            Wheel_Front[1].motorTorque = EngineTorgue;
            rigidbody.drag = 0.5f;
        }
       

       
        // Speed is taken from the first front wheel's spin, not body velocity, so a spinning or
        // locked wheel skews it. See Carspeed2KM for the conversion.
        currentspeed = Mathf.Clamp((int)Carspeed2KM(Wheel_Front[0].radius, Wheel_Front[0].rpm), 0, Maxspeed);
        // Uses the _steerAngle left by the previous UpdateFriction, so steering changes there take
        // effect one call later.
        steerRound(_ishorizontal);//steerRouny 轉向幅度限制


        UpdateFriction(_ishorizontal,key_WS);//漂移摩擦系數 wfc 改變----> 發生漂移條件 1：過彎 2：V ^ H

        _tt += Time.deltaTime;
        // The perfect flag turns true when the timer reaches _perfect_RuningTime, then the timer
        // restarts. With a limit of 5 s, the flag is true on the call where _tt first reaches 5.
        // Any collision resets the timer.
        GlobalVariate.IsPrefectRuning = IsPerfect(_tt);
        if (_tt > _perfect_RuningTime)
        {
            _tt = 0;
        }
        RayEvent();
    }
    
    void Run(float key_WS)
    {
        // The suspension and downforce are scaled to speed before the torque is picked, so both
        // use the same currentspeed.
        Mass2down();
        ShiftGear();
        
        t1 = Maxspeed * -ac.Evaluate((float)currentspeed / Maxspeed);
        t2 = Mathf.Lerp(-_accelerateScale, 0, ac.Evaluate((float)currentspeed / Maxspeed));

        for (int i = 0; i < 2; i++)
        {
            // Only the first two front colliders are driven.
            Wheel_Front[i].motorTorque = EngineTorgue;
        }

        _time += Time.deltaTime;
        //檔位1的：現在速度
        if (Wheel_Front[0].rpm < 700)
        {
            _timearray[0] = _time;
        }
    }

    private void ShiftGear()
    {
        //此處影響加速幅度
        if (Wheel_Front[0].rpm <= 700)
        {
            EngineTorgue = GearRatio[0] + _speedupScale;
        }
        else
        {
            // Above 700 rpm, torque eases from GearRatio[0] toward 80 as the curve value rises.
            // With GearRatio[0]=200, no boost and a curve value of 0.5, SmoothStep gives 140.
            // GearRatio must hold at least one entry.
            EngineTorgue = Mathf.SmoothStep(GearRatio[0] + _speedupScale, 80 + _speedupScale, ac.Evaluate((float)currentspeed / Maxspeed));
        }
    }


    /// <summary>
    /// 調整轉向幅度
    /// </summary>
    /// <param name="key_AD"></param>
    void steerRound(float key_AD)
    {
        // Below 1 m/s the wheels can't turn the car, so the body is rotated directly. It pivots
        // about a point 5 units to the side given by the input, by key_AD degrees per call.
        if (rigidbody.velocity.magnitude < 1)
        {
            _steershow = key_AD * 0.5f * 25;
            transform.RotateAround(this.transform.position + transform.right * 5 * key_AD, transform.up, key_AD * 1);//旋轉的坐標軸中心，可設置軸線方向

            Vector3 _rayPos = transform.position + transform.right * 5 * key_AD;
            Vector3 _toPos = _rayPos + Vector3.up * 5;
            Debug.DrawLine(_rayPos, _toPos, Color.red);
        }
        else
        {
            for (int i = 0; i < 2; i++)
            {
                // While moving, the front wheels steer by the speed-dependent angle set in
                // UpdateFriction, scaled by the input.
                Wheel_Front[i].steerAngle = _steerAngle * key_AD;
            }
        }
    }

    #region Testing Code
    void RecordPos(bool isrecord)
    {
        if (isrecord)
        {
            _startDriftpos = this.transform.position;
        }
       
    }

    void wfc_initialize()
    {
        // Forward grip while drifting is rebuilt from these slip points. Its values are later
        // clamped to 800–1200 and 400–800.
        wfc_forward.extremumSlip = 1;
        wfc_forward.extremumValue = 800;
        wfc_forward.asymptoteSlip = 2;
        wfc_forward.asymptoteValue = 400;
        wfc_forward.stiffness = 1;//刚度系数
    }

    void BrakeOrDrift(float key_AD)
    {
    }
    #endregion
    /// <summary>
    /// 刹车
    /// </summary>
    void BrakeCar(bool isbrake)
    {
        // Braking fills every front collider, but releasing clears only the first two.
        if (isbrake)
        {
            for (int i = 0; i < Wheel_Front.Length; i++)
            {
                Wheel_Front[i].brakeTorque = 1000;
            }
        }
        else
        {
            for (int i = 0; i < 2; i++)
            {
                Wheel_Front[i].brakeTorque = 0;
            }
        }
    }





    void UpdateFriction(float key_AD, float key_WS)
    {
        BrakeOrDrift(key_AD);
        int j;


        /// 在这里进行了速度离心的转换
        float sidewaysSpeedSquared = Mathf.Abs(base.transform.InverseTransformDirection(base.rigidbody.velocity).x * base.transform.InverseTransformDirection(base.rigidbody.velocity).x);

        wfc.extremumSlip = 1;
        wfc.asymptoteSlip = 2;
        wfc.stiffness = 1;

        bool isdrifting = isDrifting;

        if (!isdrifting)
        {
            drifttime = 0;
            _driftingtag = 0;
            if (_currentsteer != 0)
            {
                _currentsteer = 0;
            }
            // Steer range shrinks with speed. Using the edit pair of 7 and 2 at half of Maxspeed
            // gives Lerp(7,2,0.5)=4.5 degrees.
            _steerAngle = Mathf.Lerp(_steer_max, _steer_min, (float)currentspeed / Maxspeed);
            wfc.extremumValue=wheel_extremum;
            wfc.asymptoteValue=wheel_asymptote;
            for ( j = 0; j < 2; j++)
            {
                // Outside a drift, one curve is used in both directions on all four wheels.
                Wheel_Near[j].sidewaysFriction = wfc;
                Wheel_Near[j].forwardFriction = wfc;
                Wheel_Front[j].sidewaysFriction = wfc;
                Wheel_Front[j].forwardFriction = wfc;
            }
        }
        else if (isdrifting)
        {
              drifttime += Time.deltaTime;
              // The start position is recorded once as each drift begins.
              if (_driftingtag == 0) { RecordPos(true); _driftingtag = 1; }
              // The steer angle at drift start is kept so the drift bonus isn't stacked on itself
              // each call. With 4.5 captured and _driftvalue 100, the steer angle is 104.5.
              if (_currentsteer==0) {_currentsteer = _steerAngle;}
              
              _steerAngle = _currentsteer+_driftvalue;
              

              // Sideways grip falls as the slide grows. With 300/150 limits and a slide of 100,
              // extremum = 200 and asymptote = clamp(50, 50, 150) = 50.
              wfc.extremumValue = Mathf.Clamp(wheel_extremum-sidewaysSpeedSquared, wheel_Min_extremum,wheel_extremum);
              wfc.asymptoteValue = Mathf.Clamp(wheel_asymptote-sidewaysSpeedSquared,wheel_Min_asymptote, wheel_asymptote);

            
              // Forward grip rises with the slide but stays in fixed bands. The same slide gives
              // 400, raised to 800, and 250, raised to 400.
              wfc_forward.extremumValue = Mathf.Clamp(wheel_extremum+sidewaysSpeedSquared, 800, 1200);
              wfc_forward.asymptoteValue = Mathf.Clamp(wheel_asymptote+sidewaysSpeedSquared,400, 800);


            //this.wheel_extremum & wheel_asymptote解决线性问题
              //使用Clamp进行估算（最大值 和 min值 ）
              for ( j = 0; j < 2; j++)
            {
                Wheel_Near[j].sidewaysFriction = wfc;
                Wheel_Near[j].forwardFriction = wfc_forward;
                Wheel_Front[j].sidewaysFriction = wfc;
                Wheel_Front[j].forwardFriction = wfc_forward;
            }
            //解决漂移距离结算问题
             if (Wheel_Front[0].rpm == 0)
             {
                 _enddriftpos = this.transform.position;
                 isDrifting = false;
                 _driftingtag = 0;
             }
            //sliding 判断是否还在进行漂移
             if (key_AD == 0)
             {
                 _switch_drifting_time += Time.deltaTime;
                 if (_switch_drifting_time > 0.25f)
                 {
                     //记录此时的距离
                     _enddriftpos = this.transform.position;
                     isDrifting = false;
                     _driftingtag = 0;
                 }
             }
             else
             {
                 _switch_drifting_time = 0;
             }
        }
    }



    #region Travel Code
    private void WheelRoll(float key_AD)
    {
       
            //仅判断一边车体的wheel 就可以了
            float wheelSpeed = (rigidbody.GetPointVelocity(Wheels[0].transform.parent.position).magnitude + rigidbody.GetPointVelocity(Wheels[0].transform.parent.position).magnitude) / 2;
            // 9.549296 is 60/2π and turns rad/s into rpm. The sign follows whether the body moves
            // forward along its local z axis.
            float wheelRpm = wheelSpeed * 3 * 9.549296f * (transform.InverseTransformDirection(rigidbody.velocity).z > 0 ? 1 : -1);

            if (isDrifting)
            {
                // While drifting, meshes 0 and 1 are yawed 30 degrees against the input and still
                // spin. Meshes 2 and 3 are set to their parent's rotation and do not spin.
                Wheels[0].transform.rotation = Wheels[0].transform.parent.rotation * Quaternion.Euler(RotationValue, 30f * -key_AD, 0);
                Wheels[1].transform.rotation = Wheels[1].transform.parent.rotation * Quaternion.Euler(RotationValue, 30f * -key_AD, 0);

                Wheels[2].transform.rotation = Wheels[2].transform.parent.rotation * Quaternion.identity;
                Wheels[3].transform.rotation = Wheels[3].transform.parent.rotation * Quaternion.identity;
            }
            else
            {
                Wheels[0].transform.rotation = Wheels[0].transform.parent.rotation * Quaternion.Euler(RotationValue, 0, 0);
                Wheels[1].transform.rotation = Wheels[1].transform.parent.rotation * Quaternion.Euler(RotationValue, 0, 0);
                Wheels[2].transform.rotation = Wheels[2].transform.parent.rotation * Quaternion.Euler(RotationValue, 0, 0);
                Wheels[3].transform.rotation = Wheels[3].transform.parent.rotation * Quaternion.Euler(RotationValue, 0, 0);
            }
            // Accumulates degrees without wrapping, so the value keeps growing over a long run.
            RotationValue += wheelRpm * 3 * Time.deltaTime;
       
    }



    #endregion

    /// <summary>
    ///   提高汽车的重心 加大力道
    /// </summary>
    void SpaceWorld_Ydown_Power()
    {
        // Adds a downward impulse scaled by mass and the fraction of top speed. At a standstill it
        // is zero.
        rigidbody.AddForce(Vector3.down * rigidbody.mass * ((float)currentspeed / Maxspeed), ForceMode.Impulse);
    }


    void OnCollisionEnter(Collision col)
    {
        // Hitting a side wall ends the drift and marks the end position.
        if(col.gameObject.tag=="leftSide"||col.gameObject.tag=="rightSide")
        {

            //发生碰撞结束漂移
            isDrifting = false;
            GlobalVariate.iscollider = true;
            _enddriftpos = this.transform.position;
            
        }

        if (col.gameObject.tag == "AI")
        {
            // The other car is made heavier and both bodies are put to sleep, damping the
            // knock-back. OnCollisionExit sets the mass to 6000.
            col.gameObject.rigidbody.mass = 12000;
            rigidbody.Sleep();
            col.gameObject.rigidbody.Sleep();
            GlobalVariate.iscollider_car = true;
        }

        // Any collision restarts the perfect-run timer and clears the flag.
        _tt = 0;
        GlobalVariate.IsPrefectRuning = false;
    }
    void OnCollisionExit(Collision col)
    {
        if (col.gameObject.tag == "AI")
        {
            col.gameObject.rigidbody.mass = 6000;
            GlobalVariate.iscollider_car = false;
        }

        if (col.gameObject.tag == "leftSide"||col.gameObject.tag=="rightSide")
        {
            GlobalVariate.iscollider = false;
        }
    }
    void RayEvent()
    {
        RaycastHit rayInfo;
        // Casts down from 1 unit above the pivot, raydistance long. A miss, such as when the car
        // is airborne, stops torque through _CanRun.
        if (Physics.Raycast(transform.position + transform.TransformDirection(Vector3.up * 1), transform.TransformDirection(Vector3.down), out rayInfo, raydistance))
        {

            if (rayInfo.collider.tag == "road")
            {
                _CanRun = true;
            }
            else
            {
                _CanRun = false;
            }

            if (rayInfo.collider.tag == "rightSide" || rayInfo.collider.tag == "leftSide")
            {
                // Lifts the car 2 units per second while it sits on a side wall, so it climbs off.
                this.transform.Translate(Vector3.up * 2f * Time.deltaTime);
            }
        }
        else
        {
            _CanRun = false;
        }
        Debug.DrawRay(transform.position + transform.TransformDirection(Vector3.up * 1), transform.TransformDirection(Vector3.down * raydistance));
        //方向限制不能发生漂移的事件 

        //检测边界点位置

        RaycastHit rayInfoRightRoad,rayInfoLeftRoad;
        Vector3 _rayPos = transform.position + transform.TransformDirection(Vector3.up * 1);
        // The side probes run from the ray origin to points rightdir to each side and forwarddir
        // ahead, in local space.
        Vector3 _toRightPos = transform.position + transform.TransformDirection(Vector3.right * rightdir+Vector3.forward*forwarddir);
        Vector3 _toLeftPos = transform.position + transform.TransformDirection(Vector3.left * rightdir+Vector3.forward*forwarddir);

        // Not drifting: touching a wall turns the car about 1 degree away from it on each call and
        // adds brake torque, 1000 on the right and 1500 on the left. The added torque builds while
        // contact lasts.
        if (isDrifting==false)
        {
            if (Physics.Linecast(_rayPos, _toRightPos, out rayInfoRightRoad))
            {//发生了碰撞事件，那么射线会发生向左边最大旋转值进行旋转然后再此处暂停。
                if (rayInfoRightRoad.collider.tag == "rightSide")
                {
                    this.transform.Rotate(this.transform.up * -1, Space.World);
                   
                    for (int i = 0; i < Wheel_Front.Length;i++ )
                    {
                        Wheel_Front[i].brakeTorque += 1000;
                    }
                    //侧边限制抵消
                }
            }
            if (Physics.Linecast(_rayPos, _toLeftPos, out rayInfoLeftRoad))
            {
                if (rayInfoLeftRoad.collider.tag == "leftSide")
                {
                    this.transform.Rotate(this.transform.up * 1, Space.World);
                   
                    for (int i = 0; i < Wheel_Front.Length; i++)
                    {
                        Wheel_Front[i].brakeTorque += 1500;
                    }
                }
            }
        }
        Debug.DrawLine(_rayPos, _toRightPos);
        Debug.DrawLine(_rayPos, _toLeftPos);
    }
    void Mass2down()
    {

        //使用弹簧系统模拟震动效果

        js = new JointSpring();
        // Stiffness rises from 9500 at rest to 19000 at Maxspeed. Half speed gives 14250.
        js.spring = 9500 + (9500 * (float)currentspeed / Maxspeed);
        js.damper = 500;
        for (int i=0;i<Wheel_Front.Length;i++)
        {
            // Pushes down at each wheel with force equal to mass times the speed fraction,
            // pressing the car to the road as it speeds up.
            rigidbody.AddForceAtPosition(Vector3.down * (rigidbody.mass * ((float)currentspeed / Maxspeed)), Wheel_Front[i].transform.position);
            rigidbody.AddForceAtPosition(Vector3.down * (rigidbody.mass * ((float)currentspeed / Maxspeed)), Wheel_Near[i].transform.position);

            Wheel_Front[i].suspensionSpring = js;
            Wheel_Near[i].suspensionSpring = js;
            
        }
    }
    void EveryCarlimit()
    {
        // Adds limitposition to every enabled AI car each time it is called, so repeat calls add
        // more components.
        GameObject[] aicars = GameObject.FindGameObjectsWithTag("AI");
        foreach(GameObject aicar in aicars)
        {
            if (aicar.GetComponent<selfAttribute>().enabled)
            {
                aicar.AddComponent<limitposition>();
            }
        }

    }
    float Carspeed2KM(float _r,float _rpm)
    {
        // Circumference times rpm gives metres per minute, and /1000*60 turns that into km/h. With
        // r=0.4 and rpm=500, that is 2.513*500/1000*60 ≈ 75.4 km/h.
        return (2 * 3.1415926f * _r)*_rpm/1000 * 60;
    }
 
    bool IsPerfect(float _time)//根据计时如果计时时间到后 那么说明最佳
    {
        // Uses >=, so the result is true at the exact limit.
        return _time >= _perfect_RuningTime;
    }

    /// <summary>
    /// Static upgrade values kept together and shared for the whole session.
    /// </summary>
    public static class LevelUpValue
    {
       
        public static float _mySpeedUp;
        public static int _myMaxSpeed;
        public static float _myMaxSteer;
        public static float _myMinSteer;
        public static float _myN2OValue;
        public static float _myCarHealth=0;
    }
    private static PowerEngine m_PowerEngine;
    public static PowerEngine getInstance()
    {
        // Returns null until some PowerEngine has run Start.
        return m_PowerEngine;
    }
}
