using UnityEngine;

/// <summary>
/// Rules of the five race modes: 1 race (竞速), 2 time limit (限时), 3 elimination (淘汰), 4 drift,
/// 5 guard (守卫). Ends the race, keeps each mode's target and tells the result and reward.
/// </summary>
public class gameMode : MonoBehaviour {

    //模式编号，进入比赛场景前设置
    public static int game_Mode_num = 1;

    public bool isGameOver;

    //竞速：要达到的名次
    public int JingSu_ModeTarget = 1;

    //限时：允许的秒数
    public float XianShi_ModeTime = 120;

    //淘汰：淘汰间隔秒数
    public float DieOut_ModeTime = 30;

    //漂移：要漂移的米数
    public float Drift_ModeTargetDistance = 100;

    //守卫：要保持的名次
    public int ShouWei_ModeTarget = 1;

    // Coins by finishing place (first place at index 0) for modes 1, 2 and 5.
    public int[] rankReward = { 3000, 2000, 1500, 1000, 500, 300 };

    public int DieOut_ModeReward = 2500;

    public int Drift_ModeReward = 2500;

    // The level a win opens: roadInfo id (1 to 6) and mode slot.
    public int[] targetLockLevel = { 1, 1 };

    selfAttribute self;

    //淘汰
    float dieOutStart;
    bool isDieOut;

    //漂移
    float driftMeters;
    bool wasDrifting;

    static gameMode m_gameMode;

    public static gameMode getInstance()
    {
        return m_gameMode;
    }

    void Awake()
    {
        // Set in Awake, since the HUD asks for it in its Start.
        m_gameMode = this;

        self = GameObject.FindGameObjectWithTag("Player").GetComponent<selfAttribute>();
    }

	void Update () {
        if (isGameOver)
        {
            return;
        }

        // A drift's distance counts once it ends, in every mode: the result screen shows it.
        if (wasDrifting && !PowerEngine.isDrifting)
        {
            driftMeters += PowerEngine.driftdistance;
        }
        wasDrifting = PowerEngine.isDrifting;

        switch (game_Mode_num)
        {
            case 2:
                if (getXianShi_ModeTime() <= 0)
                {
                    isGameOver = true;
                }
                break;

            case 3:
                if (self.gameRunTime - dieOutStart >= DieOut_ModeTime)
                {
                    // The last place goes out.
                    dieOutStart += DieOut_ModeTime;
                    saveData.getInstance().setDieOutModeCarsNum(saveData.getInstance().getCarsNum() - 1);

                    if (self.mingCi > saveData.getInstance().getCarsNum())
                    {
                        isDieOut = true;
                        isGameOver = true;
                    }
                    else if (saveData.getInstance().getCarsNum() <= 1)
                    {
                        isGameOver = true;
                    }
                }
                break;

            case 5:
                if (self.mingCi > ShouWei_ModeTarget)
                {
                    isGameOver = true;
                }
                break;
        }

        if (self.circleCount >= self.run_circle)
        {
            isGameOver = true;
        }
	}

    public bool isVictory()
    {
        switch (game_Mode_num)
        {
            case 1:
                return self.circleCount >= self.run_circle && self.mingCi <= JingSu_ModeTarget;
            case 2:
                return self.circleCount >= self.run_circle && getXianShi_ModeTime() > 0;
            case 3:
                return !isDieOut;
            case 4:
                return driftMeters >= Drift_ModeTargetDistance;
            default:
                return self.mingCi <= ShouWei_ModeTarget;
        }
    }

    public int getJingSu_ModeTarget()
    {
        return JingSu_ModeTarget;
    }

    public float getXianShi_ModeTime()
    {
        return XianShi_ModeTime - self.gameRunTime;
    }

    public float getDieOut_ModeTime()
    {
        return DieOut_ModeTime - (self.gameRunTime - dieOutStart);
    }

    public float getDrift_ModeTime()
    {
        return PowerEngine.isDrifting ? driftMeters + PowerEngine.driftdistance : driftMeters;
    }

    public float getDrift_ModeTargetDistance()
    {
        return Drift_ModeTargetDistance;
    }

    public int getShouWei_ModeTarget()
    {
        return ShouWei_ModeTarget;
    }

    public int getJingSu_ModeReward(int mingci)
    {
        return rankReward[mingci - 1];
    }

    public int getXianShi_ModeReward(int mingci)
    {
        return rankReward[mingci - 1];
    }

    public int getShouWei_ModeReward(int mingci)
    {
        return rankReward[mingci - 1];
    }

    public int getDieOut_ModeReward()
    {
        return DieOut_ModeReward;
    }

    public int getDrift_ModeReward()
    {
        return Drift_ModeReward;
    }

    public int[] gettargetLockLevel()
    {
        return targetLockLevel;
    }
}
