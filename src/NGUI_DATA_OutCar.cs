/*
 * Runs the in-race HUD. Start chooses tilt or button controls from the saved setting, finds the
 * Player's selfAttribute, places the control buttons from saved positions and shows the target
 * panel for the current mode. Each frame, Update refreshes speed, rank, lap, nitro and mode target
 * from the player, PowerEngine, energyControl and gameMode. While the race runs, it also advances
 * per-lap timers. It plays the closing tweens once when the game ends, shows a pausing help tip
 * when the static flag is raised, and pauses on Escape. The drag handlers copy sprite positions to
 * the buttons and save them.
 */
using UnityEngine;

public class NGUI_DATA_OutCar : MonoBehaviour {

    public UILabel m_Speed;

    //排名
    public UILabel[] m_Rank;

    //圈数
    public UILabel[] m_Round;

    //计时器
    public UILabel[] m_Time;

    //计氮气 
    public UITexture[] m_N2OBar;

    //两圆弧
    public GameObject Sprite_Top;
    public GameObject Sprite_Bottom;

    //按钮控制
    public UIButton[] ControlButtonSet;

    //图片控制
    public UISprite[] ControlSpriteSet;

    //GravityControl
    public GameObject IsControlButton;

    public GameObject IsControlGravity;

    //靠近终点的显示控制
    public GameObject[] TargetByMode;

    //玩家对象
    private selfAttribute self;

    //动画延时
    bool isRealOver = false;


    //新手引导
    public GameObject m_helpTip;

    /// <summary>
    /// Static so other code can raise it. Update clears it after one check, whether or not a tip
    /// was shown.
    /// </summary>
    public static bool isShowHelpTip = false;

    //暂停
    public UIButton m_pauseButton;

    //模式的编号
    int gameModeNum = 0;

	// Use this for initialization
	void Start () {
        if (saveData.getInstance().getIsGravity())
        {
            IsControlGravity.SetActive(true);
            IsControlButton.SetActive(false);

        }
        else
        {
            IsControlGravity.SetActive(false);
            IsControlButton.SetActive(true);
        }

        self = GameObject.FindGameObjectWithTag("Player").GetComponent<selfAttribute>(); 

        //设置ControlButton的位置
        GetControlButtonPostion();

        gameModeNum = gameMode.game_Mode_num;

        // The mode number is 1-based, so mode 1 uses entry 0.
        TargetByMode[gameModeNum - 1].SetActive(true);

        //刷新模式靠近终点的显示信息
        ReFreashTargetState();


	}

	// Update is called once per frame
	void Update () {

        //刷新OutCar界面
        OutCar_Data();

        //刷新模式靠近终点的显示信息
        ReFreashTargetState();

        if (!gameMode.getInstance().isGameOver)
        {
            //时间计算
            CalculateTime();
        }

        //判断游戏是否结束
        if (gameMode.getInstance().isGameOver && !isRealOver)
        {
            isRealOver = true;

            Sprite_Top.GetComponent<TweenPosition>().PlayForward();

            Sprite_Top.GetComponent<TweenScale>().PlayForward();

            Sprite_Bottom.GetComponent<TweenPosition>().PlayForward();

            
        }


        //新手引导界面
        if (isShowHelpTip)
        {
            if (saveData.getInstance().getIsGravity())
            {
                //重力控制
                if (saveData.getInstance().getHelpTipNum(1) < 2)
                {
                    m_helpTip.SetActive(true);

                    //显示
                    (m_helpTip.transform.FindChild("Tip-Tilt")).gameObject.SetActive(true);

                    //隐藏
                    (m_helpTip.transform.FindChild("Tip-Touch")).gameObject.SetActive(false);

                    //计数
                    saveData.getInstance().addHelpTipNum(1);

                    //暂停游戏
                    Time.timeScale = 0.0f;
                }

            }
            else
            {
                if (saveData.getInstance().getHelpTipNum(2) < 2)
                {
                    m_helpTip.SetActive(true);

                    //隐藏
                    (m_helpTip.transform.FindChild("Tip-Tilt")).gameObject.SetActive(false);

                    //显示
                    (m_helpTip.transform.FindChild("Tip-Touch")).gameObject.SetActive(true);

                    //计数
                    saveData.getInstance().addHelpTipNum(2);

                    //暂停游戏
                    Time.timeScale = 0.0f;
                }
            }

            isShowHelpTip = false;
        }


        //暂停游戏
        if (Input.GetKey(KeyCode.Escape))
        {
            // Escape only pauses a running game, so holding the key doesn't replay the pause tween
            // once time is stopped.
            if (Time.timeScale > 0)
            {
                Time.timeScale = 0.0f;
                m_pauseButton.GetComponent<UIPlayTween>().Play(true);
            }
            
        }

	}

    //界面数据
    void OutCar_Data()
    {
        //当前车速
        m_Speed.text = PowerEngine.getInstance().currentspeed.ToString();

        //本车在赛场人数
        m_Rank[0].text = saveData.getInstance().getCarsNum().ToString();

        //本车的名次
        m_Rank[1].text = self.mingCi.ToString();

        //玩家当前圈数（+1）
        int circle = self.circleCount + 1;

        // The cap reads the total laps from m_Round[0] as set on the previous call. On the first
        // frame, the label's starting text must already parse as a number.
        if (circle > int.Parse(m_Round[0].text))
        {
            circle = int.Parse(m_Round[0].text);
        }

        //比赛圈数
        m_Round[0].text = saveData.getInstance().getGameCircle().ToString();

        //玩家当前圈数
        m_Round[1].text = circle.ToString();

        //计氮气
        haveEnergy = energyControl.getInstance().energy_Value;

        // Energy above 100 overflows into the second bar. For example, 50 gives 0.5 on the first
        // bar; 150 fills the first and gives 0.5 on the second.
        if (haveEnergy > 100)
        {
            m_N2OBar[0].fillAmount = 1.0f;
            m_N2OBar[1].fillAmount = (haveEnergy - 100) * 0.0028f + 0.36f;
        }
        else
        {
            m_N2OBar[0].fillAmount = haveEnergy * 0.0028f + 0.36f;
            m_N2OBar[1].fillAmount = 0.0f;
        }

    }

    //计时器
    int first_m_minute = 0; 
    float first_m_second = 0;

    int second_m_minute = 0;
    float second_m_second = 0;

    int third_m_minute = 0;
    float third_m_second = 0;

    //求余计数
    int circleNum = 0;
    int m_circleNum = 0;

    void CalculateTime()
    {
        // Only laps 0 to 2 have labels. From lap 3 on, no timer is updated.
        circleNum = self.circleCount;

        switch (circleNum)
        {
            case 0:

                // Seconds are the lap time minus whole minutes already counted. For example, 75.3
                // s with minute 1 shows "01" and "15.30".
                first_m_second = self.circle_maxtime_linshi[circleNum] - first_m_minute * 60;

                // The minute carries once per call. When it does, the seconds are recomputed from
                // the new minute on the next frame.
                if (first_m_second >= 60)
                {
                    first_m_minute++;
                }

                m_Time[0].text = first_m_minute.ToString();

                if (first_m_minute < 10)
                {
                    m_Time[0].text = "0" + first_m_minute.ToString();
                }

                m_Time[1].text = first_m_second.ToString("F2");

                if (first_m_second < 10.0f)
                {
                    // A leading zero keeps two digits before the point. For example, 5.2 shows
                    // "05.20".
                    m_Time[1].text = "0" + first_m_second.ToString("F2");
                }

       
                break;

            case 1:

                second_m_second = self.circle_maxtime_linshi[circleNum] - second_m_minute * 60;

                if (second_m_second >= 60)
                {
                    second_m_minute++;
                }

                m_Time[2].text = second_m_minute.ToString();

                if (second_m_minute < 10)
                {
                    m_Time[2].text = "0" + second_m_minute.ToString();
                }

                m_Time[3].text = second_m_second.ToString("F2");

                if (second_m_second < 10.0f)
                {
                    m_Time[3].text = "0" + second_m_second.ToString("F2");
                }


                break;

            case 2:
     
                third_m_second = self.circle_maxtime_linshi[circleNum] - third_m_minute * 60;

                if (third_m_second >= 60)
                {
                    third_m_minute++;
                }

                m_Time[4].text = third_m_minute.ToString();

                if (third_m_minute < 10)
                {
                    m_Time[4].text = "0" + third_m_minute.ToString();
                }

                m_Time[5].text = third_m_second.ToString("F2");

                if (third_m_second < 10.0f)
                {
                    m_Time[5].text = "0" + third_m_second.ToString("F2");
                }

                break;
        }
    }

    //设置控制界面位置
    public void GetControlButtonPostion()
    {

        //管理缓存更新
        float[] leftN2O = saveData.getInstance().getLeftN2OPosition();
        float[] rightN2O = saveData.getInstance().getRightN2OPosition();
        float[] leftDrift = saveData.getInstance().getLeftDriftPosition();
        float[] rightDrift = saveData.getInstance().getRightDriftPosition();

        ControlButtonSet[0].transform.localPosition = new Vector3(leftN2O[0], leftN2O[1], 0);
        ControlButtonSet[1].transform.localPosition = new Vector3(rightN2O[0], rightN2O[1], 0);
        ControlButtonSet[2].transform.localPosition = new Vector3(leftDrift[0], leftDrift[1], 0);
        ControlButtonSet[3].transform.localPosition = new Vector3(rightDrift[0], rightDrift[1], 0);

        ControlSpriteSet[0].transform.localPosition = new Vector3(leftN2O[0], leftN2O[1], 0);
        ControlSpriteSet[1].transform.localPosition = new Vector3(rightN2O[0], rightN2O[1], 0);
        ControlSpriteSet[2].transform.localPosition = new Vector3(leftDrift[0], leftDrift[1], 0);
        ControlSpriteSet[3].transform.localPosition = new Vector3(rightDrift[0], rightDrift[1], 0);
    }

    //控制界面的拖动
    public void SetControlButtonPostion()
    {
        //存储当前位置
        float[] x_Postion = new float[ControlSpriteSet.GetLength(0)];
        float[] y_Postion = new float[ControlSpriteSet.GetLength(0)];


        for (int i = 0; i < ControlSpriteSet.GetLength(0); i++)
        {
            //记录当前位置
            x_Postion[i] = ControlSpriteSet[i].transform.localPosition.x;

            y_Postion[i] = ControlSpriteSet[i].transform.localPosition.y;

        }

        //更改显示
        ControlButtonSet[0].transform.localPosition = new Vector3(x_Postion[0], y_Postion[0], 0);
        ControlButtonSet[1].transform.localPosition = new Vector3(x_Postion[1], y_Postion[1], 0);
        ControlButtonSet[2].transform.localPosition = new Vector3(x_Postion[2], y_Postion[2], 0);
        ControlButtonSet[3].transform.localPosition = new Vector3(x_Postion[3], y_Postion[3], 0);

        //保存当前位置
        saveData.getInstance().setLeftN2OPosition(x_Postion[0], y_Postion[0]);
        saveData.getInstance().setLeftDriftPosition(x_Postion[2], y_Postion[2]);
        saveData.getInstance().setRightDriftPosition(x_Postion[3], y_Postion[3]);
        saveData.getInstance().setRightN2OPosition(x_Postion[1], y_Postion[1]);



        // Reloading from storage makes the sprites and buttons both take the saved values.
        GetControlButtonPostion();
    }

    //还原控制界面位置
    public void RestControlButtonPostion()
    {
        // Defaults mirror each other across x = 0, nitro above and outward of drift.
        saveData.getInstance().setLeftN2OPosition(-545.0f, -187.0f);
        saveData.getInstance().setRightN2OPosition(545.0f, -187.0f);
        saveData.getInstance().setLeftDriftPosition(-434.0f, -302.0f);
        saveData.getInstance().setRightDriftPosition(434.0f, -302.0f);

        GetControlButtonPostion();
    }

    //刷新模式靠近终点的显示信息
    public void ReFreashTargetState()
    {
        switch (gameModeNum)
        {
            case 1:
                // Mode 1 shows a whole-number target.
                TargetByMode[0].GetComponent<UILabel>().text = gameMode.getInstance().getJingSu_ModeTarget().ToString();
                
                break;

            case 2:
                // Modes 2 and 3 show times to two decimals.
                TargetByMode[1].GetComponent<UILabel>().text = gameMode.getInstance().getXianShi_ModeTime().ToString("F2");
                
                break;

            case 3:
                TargetByMode[2].GetComponent<UILabel>().text = gameMode.getInstance().getDieOut_ModeTime().ToString("F2");
                
                break;

            case 4:
                // Mode 4 shows its time as whole units and the needed distance in a child label.
                TargetByMode[3].GetComponent<UILabel>().text = gameMode.getInstance().getDrift_ModeTime().ToString("F0");
                
                 TargetByMode[3].transform.FindChild("Label-NeedMeters").GetComponent<UILabel>().text = gameMode.getInstance().getDrift_ModeTargetDistance().ToString();
                
                
                break;

            case 5:
                TargetByMode[4].GetComponent<UILabel>().text = gameMode.getInstance().getShouWei_ModeTarget().ToString();
                
                break;
        }
    }

    //变量
    float haveEnergy;
}
