/*
 * Fills the result panel after a race: time, rank, drift distance and gold earned. On a win it
 * shows the victory graphics, pays the mode's reward and unlocks levels. On a loss it shows a
 * mode-specific message and pays a small fixed amount. reFreashSettleInfo relies on self, which
 * Start finds through the Player tag, so it must be called after Start. Any double-gold item
 * doubles the payout in both cases.
 */
using UnityEngine;

public class NGUI_DATA_Settle : MonoBehaviour {

    public selfAttribute self;

    //用时数
    public UILabel[] runTime;

    //漂移距离
    public UILabel shiftMeters;

    //奖励金币数
    public UILabel awardMoney;

    //名次刷新
    public UILabel Ranking_Num;

    //胜利与否
    public GameObject Victory;

    public GameObject Failed;

    //文字图标
    public UILabel m_WinFont;

    public UILabel m_FailedFont;

    // Use this for initialization
	void Start () {
        self = GameObject.FindGameObjectWithTag("Player").GetComponent<selfAttribute>(); 
	}

    public void reFreashSettleInfo()
    {
        Debug.Log("gameRunTime------------------------>" + self.gameRunTime);
 
        // Rounded to whole seconds first: e.g. 125.4 s gives minute 2 and second 5, shown as 02 and
        // 05, and 59.6 s gives 01 and 00.
        int runSeconds = (int)(self.gameRunTime + 0.5f);
        int minute = runSeconds / 60;

        runTime[0].text = minute.ToString();
        if (minute < 10)
        {
            runTime[0].text = "0" + minute.ToString();
        }
        float second = runSeconds - minute * 60;
        runTime[1].text = second.ToString("F0");
        if (second < 10.0f)
        {
            runTime[1].text = "0" + second.ToString("F0");
        }


        //刷新名词
        Ranking_Num.text = self.mingCi.ToString();

        // The drift figure comes from getDrift_ModeTime, the same value the HUD shows as the mode
        // 4 target.
        shiftMeters.text = gameMode.getInstance().getDrift_ModeTime().ToString("F0");

       //设置奖励金额
        int gameModeNum = gameMode.game_Mode_num;

        //判断胜利
        if (gameMode.getInstance().isVictory())
        {
            //判断胜利图标
            Victory.SetActive(true);

            Failed.SetActive(false);

            m_WinFont.gameObject.SetActive(true);

            m_FailedFont.gameObject.SetActive(false);

            switch (gameModeNum)
            {
                case 1:

                    // Modes 1, 2 and 5 pay by rank, which is parsed back from the Ranking_Num
                    // label set above. Modes 3 and 4 pay a fixed reward.
                    awardMoney.text = gameMode.getInstance().getJingSu_ModeReward(int.Parse(Ranking_Num.text)).ToString();

                    break;

                case 2:
                    awardMoney.text = gameMode.getInstance().getXianShi_ModeReward(int.Parse(Ranking_Num.text)).ToString();

                    break;

                case 3:

                    awardMoney.text = gameMode.getInstance().getDieOut_ModeReward().ToString();

                    break;

                case 4:
                    
                    awardMoney.text = gameMode.getInstance().getDrift_ModeReward().ToString();   

                    break;

                case 5:
                    awardMoney.text = gameMode.getInstance().getShouWei_ModeReward(int.Parse(Ranking_Num.text)).ToString();

                    break;
            }
            
            //判断是否使用道具双倍金币
            if (!saveData.getInstance().getIsBuyTwoGolds())
            {
                // The reward goes through loseGlods as a negative amount.
                saveData.getInstance().loseGlods(int.Parse(awardMoney.text) * -1);
            }
            else
            {
                // With double gold, the doubled figure is both shown and paid. For example, 500
                // becomes 1000.
                awardMoney.text = (int.Parse(awardMoney.text) * 2).ToString();

                saveData.getInstance().loseGlods(int.Parse(awardMoney.text) * -1);
            }


            //此次挑战解锁关卡
            for (int m_gameMode = 0; m_gameMode < 6; m_gameMode++)
            {
                saveData.getInstance().setMaxLevelIsLock(m_gameMode + 1, 1);
            }

            //更改存储解锁关卡
            bool isCanLockLevel = saveData.getInstance().getIsLevelLock()[gameMode.getInstance().gettargetLockLevel()[0] - 1, gameMode.getInstance().gettargetLockLevel()[1]] == 0;

            if (isCanLockLevel)
            {
                //更新最高解锁到的Mode
                saveData.getInstance().setMaxLevelIsLock(gameMode.getInstance().gettargetLockLevel()[0], 0);

                saveData.getInstance().setIsLevelLock(gameMode.getInstance().gettargetLockLevel()[0], gameMode.getInstance().gettargetLockLevel()[1]);
            }

        }
        else
        {
            //判断失败图标
            Victory.SetActive(false);

            Failed.SetActive(true);

            m_WinFont.gameObject.SetActive(false);

            m_FailedFont.gameObject.SetActive(true);

            switch (gameModeNum)
            {
                case 1:
                    m_FailedFont.text = "YOU LOSE!";

                    break;

                case 2:
                    m_FailedFont.text = "TIME OVER YOU LOSE!";

                    break;

                case 3:
                    m_FailedFont.text = "YOU ARE ELIMINATED!";
                    m_FailedFont.color = Color.red;

                    break;

                case 4:

                    m_FailedFont.text = "YOU LOSE!";

                    break;

                case 5:
                    m_FailedFont.text = "YOU ARE TRANSCENDED!";

                    break;
            }

            if (!saveData.getInstance().getIsBuyTwoGolds())
            {
                // A loss pays a fixed 100, or 200 with double gold, through the same negative
                // loseGlods call.
                awardMoney.text = "100";

                //保存当前金币
                saveData.getInstance().loseGlods(-100);
            }
            else
            {
                awardMoney.text = "200";

                //保存当前金币
                saveData.getInstance().loseGlods(-200);
            }



        }
    }

	
}
