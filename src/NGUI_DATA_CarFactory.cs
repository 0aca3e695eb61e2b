/*
 * Drives the garage screen for the selected car. reFreshCarProperties reads the car's upgrade
 * level, stats and prices from the saveData singleton. It then lays out the buy and drive-in
 * buttons, the name, the grade sprite, the stat bars and the row of upgrade toggles. The
 * currentCarId and conversionId it caches are what showUpProperties, carLevelUp and BuyCar use, so
 * those must run after a refresh. Purchases charge gold through loseGlods, fade in a popup and
 * refresh again so the screen follows the new saved state. The three item toggles each buy or
 * refund one item and keep a saved flag in step with the tick.
 */
using UnityEngine;

public class NGUI_DATA_CarFactory : MonoBehaviour
{

    public UILabel m_CarName;

    //车辆属性
    public UIProgressBar[] m_properties;

    //车辆升级后属性变化
    public UIProgressBar[] m_upProperties;

    //车辆属性（数值）
    public UILabel[] m_propertiesValue;

    //车辆改装升级
    public UIToggle[] m_conversionSet;

    //道具购买
    public UIToggle[] m_propSet;

    //买车And驶入(1/2)
    public UIButton[] m_buyAndTakeIn;

    //买车价格
    public UILabel m_buyCarMoney;

    //金额不足
    public GameObject m_notEnoughMoney;

    //购买成功
    public GameObject m_buySuccess;

    //车辆等级->St A等等
    public UISprite m_carLevel;

    //改装等级
    int conversionId;

    //车的Id
    int currentCarId;

    //That it is factory toggle come in
    bool fromToggleFactory = false;

	//That it is factory toggle come in
	public void setFactoryIn()
	{
		fromToggleFactory = true;
	}

	//That it is not factory toggle come in
	public void setNotFactoryIn()
	{
		fromToggleFactory = false;
	}

	// Use this for initialization
	void Start () 
	{
        Debug.Log("HideBanner----------->");
        if (Application.platform == RuntimePlatform.Android)
        {
            UseAndroidMethod.myuse.HideBanner();
        }

        reFreshCarProperties();

	}

    //刷新车辆属性
    public void reFreshCarProperties()
    {
        //获得车辆的Level
        currentCarId = saveData.getInstance().getSelectCarID();

        // A negative level marks a car not yet bought. Levels 0 to 5 are upgrade steps, and level
        // 5 has no further upgrade.
        conversionId = saveData.getInstance().getCarLevel(currentCarId);

        if (conversionId < 0)
        {
            m_buyAndTakeIn[0].gameObject.SetActive(true);
            m_buyAndTakeIn[1].gameObject.SetActive(false);

            // The price shown here is the one BuyCar parses back, so this label is the only source
            // of the purchase price.
            m_buyCarMoney.gameObject.SetActive(true);

            m_buyCarMoney.text = saveData.getInstance().getShowCar(currentCarId,0)[8].ToString();
        }
        else
        {
            m_buyAndTakeIn[0].gameObject.SetActive(false);

            m_buyCarMoney.gameObject.SetActive(false);

            // fromToggleFactory is only read here, so setFactoryIn or setNotFactoryIn take effect
            // on the next refresh, not at once.
            if (fromToggleFactory)
            {
                m_buyAndTakeIn[1].gameObject.SetActive(false);
            }
            else
            {
                m_buyAndTakeIn[1].gameObject.SetActive(true);
            }

        }

        // Ids outside 1 to 6 leave the previous name in the label.
        switch (currentCarId)
        {
            case 1:
                m_CarName.text = "Panith";
                break;
            case 2:
                m_CarName.text = "Naves";
                break;
            case 3:
                m_CarName.text = "Odamate";
                break;
            case 4:
                m_CarName.text = "Nagelen";
                break;
            case 5:
                m_CarName.text = "Ricth";
                break;
            case 6:
                m_CarName.text = "Bugaron";
                break;
        }
        
        int carLevel = saveData.getInstance().getCarShowLevel(currentCarId); 

        // Values outside 1 to 5 leave the sprite unchanged.
        switch(carLevel)
        {
            case 1:
                m_carLevel.spriteName = "nadu_D";
                break;
            case 2:
                m_carLevel.spriteName = "nadu_C";
                break;
            case 3:
                m_carLevel.spriteName = "nandu_B";
                break;
            case 4:
                m_carLevel.spriteName = "nandu_A";
                break;
            case 5:
                m_carLevel.spriteName = "nadu_S";
                break;
        }

        //车辆属性栏
        m_properties[0].value = saveData.getInstance().getCarValue(currentCarId)[0] / 400.0f;

        // Each bar divides a stat by a fixed maximum to get a 0 to 1 fill. For example, a value of
        // 1287 here fills the bar exactly.
        m_properties[1].value = saveData.getInstance().getCarValue(currentCarId)[1] / 1287.0f;

        // This bar shows the ratio of stats 2 and 3, scaled by 2.7, rather than a single stat.
        m_properties[2].value = saveData.getInstance().getCarValue(currentCarId)[2] / saveData.getInstance().getCarValue(currentCarId)[3] / 2.7f;

        m_properties[3].value = saveData.getInstance().getCarValue(currentCarId)[6] / 47.0f;

        //车辆属性栏(数值)
        m_propertiesValue[0].text = saveData.getInstance().getCarValue(currentCarId)[0].ToString();

        // The shown number is 2553 divided by stat 1, not the stat itself. For example, a stat of
        // 1287 shows "1.98".
        m_propertiesValue[1].text = (2553.0f / saveData.getInstance().getCarValue(currentCarId)[1]).ToString("F2");

        m_propertiesValue[2].text = (saveData.getInstance().getCarValue(currentCarId)[2] / saveData.getInstance().getCarValue(currentCarId)[3]).ToString("F2");

        m_propertiesValue[3].text = saveData.getInstance().getCarValue(currentCarId)[6].ToString();

        //车辆改装后属性
        showUpProperties();

        //改装价格
        for (int i = 0; i < m_conversionSet.GetLength(0); i++)
        {
            (m_conversionSet[i].transform.FindChild("Label-MoneyLV")).GetComponent<UILabel>().text = saveData.getInstance().getShowCar(currentCarId,i+1)[8].ToString();
        }

        // Example with conversionId 2: toggles 0 and 1 are unlocked but not clickable, toggle 1 is
        // ticked as the current level, and toggle 2 is unlocked and clickable as the next
        // purchase.
        if (conversionId > 0)
        {
            m_conversionSet[conversionId - 1].value = true;

            for (int i = 0; i < conversionId; i++)
            {
                (m_conversionSet[i].transform.FindChild("Sprite-Lock")).gameObject.SetActive(false);

                m_conversionSet[i].GetComponent<BoxCollider>().enabled = false;
            }

                // At level 5 there is no next toggle to enable.
                if (conversionId < 5)
                {
                    m_conversionSet[conversionId].GetComponent<BoxCollider>().enabled = true;

                    (m_conversionSet[conversionId].transform.FindChild("Sprite-Lock")).gameObject.SetActive(false);
                }

        }
        else
        {
            for (int i = 0; i < m_conversionSet.GetLength(0); i++)
            {

                (m_conversionSet[i].transform.FindChild("Sprite-Lock")).gameObject.SetActive(true);

                m_conversionSet[i].GetComponent<BoxCollider>().enabled = false;

            }

            // For a car not yet bought, every toggle stays locked and unclickable.
            if (conversionId < 0)
            {
                return;
            }

            // At level 0 only the first toggle is offered, unticked, as the next purchase.
            m_conversionSet[0].value = false;

            (m_conversionSet[0].transform.FindChild("Sprite-Lock")).gameObject.SetActive(false);

            m_conversionSet[0].GetComponent<BoxCollider>().enabled = true;
        }

    }

    //属性变化
    public void showUpProperties()
    {
        // At level 5 there is no next level, so every preview bar is emptied. Otherwise the bars
        // show the stats of level conversionId+1. For a car not yet bought, that is level 0.
        if (conversionId > 4)
        {
            for (int i = 0; i < m_upProperties.GetLength(0); i++)
            {

                m_upProperties[i].value = 0;
            }

            return;
        }
        else
        {
            m_upProperties[0].value = saveData.getInstance().getShowCar(currentCarId, conversionId + 1)[1] / 400.0f;

            m_upProperties[1].value = saveData.getInstance().getShowCar(currentCarId, conversionId + 1)[7] / 1287.0f;

            m_upProperties[2].value = saveData.getInstance().getShowCar(currentCarId, conversionId + 1)[2] / saveData.getInstance().getShowCar(currentCarId, conversionId + 1)[3] / 2.7f;

            m_upProperties[3].value = saveData.getInstance().getShowCar(currentCarId, conversionId + 1)[6] / 47.0f;
        }


       

    }

    //车辆改装升级
    public void carLevelUp()
    {

        // The cost is taken from the label of toggle conversionId, which holds the price of the
        // next level.
        int moneyCar = int.Parse((m_conversionSet[conversionId].transform.FindChild("Label-MoneyLV")).GetComponent<UILabel>().text);

        //判断金额是否足够
        if (!saveData.getInstance().loseGlods(moneyCar))
        {
            NotEnoughMoney();

            // Refreshing after a failed payment rebuilds the toggles from the saved level. This
            // undoes the tick the click just made.
            reFreshCarProperties();
        }
        else
        {
            //弹出对话框（提醒购买成功）
            BuySuccess();

            // The stat upgrade is saved before the refresh, so the refresh shows the new level and
            // enables the following toggle.
            saveData.getInstance().setCarValue(currentCarId);

            saveData.getInstance().getCarValue(currentCarId);

            //修改当前车辆为车库中所选车辆
            saveData.getInstance().setApplyCar(currentCarId);

            reFreshCarProperties();
        }



    }

    //体验最高车辆等级
    public void PropMaxCheck()
    {

        // Called when the item toggle changes. Unticking a bought item adds the 5000 price back and
        // clears its flag.
        if (!m_propSet[0].value)
        {
            // The saved flag guards the refund. When the failure branch below unticks the toggle,
            // the flag is already false. If that untick calls back here, it returns without giving
            // gold back.
            if (!saveData.getInstance().getIsBuyEnergy())
            {
                return;
            }
            float golds = saveData.getInstance().getGolds();

            golds = golds + 5000;

            saveData.getInstance().setGlods(golds);
            saveData.getInstance().setIsBuyEnergy(false);

            m_propSet[0].value = false;
            return;
        }


        //判断金额是否足够
        if (!saveData.getInstance().loseGlods(5000))
        {
            NotEnoughMoney();

            saveData.getInstance().setIsBuyEnergy(false);

            m_propSet[0].value = false;

        }
        else
        {
            //弹出对话框（提醒购买成功）
            BuySuccess();

            m_propSet[0].value = true;

            saveData.getInstance().setIsBuyEnergy(true);
        }


    }

    //领取双倍金币(双倍金币保存)
    public void PropGoldCheck()
    {
        // Same pattern as PropMaxCheck at 15000: unticking a bought item adds the price back,
        // ticking pays it.
        if (!m_propSet[1].value)
        {
            // Unticking refunds 15000 only when the saved flag says the item was bought.
            if (!saveData.getInstance().getIsBuyTwoGolds())
            {
                return;
            }

            float golds = saveData.getInstance().getGolds();

            golds = golds + 15000;

            saveData.getInstance().setGlods(golds);
            saveData.getInstance().setIsBuyTwoGolds(false);

            m_propSet[1].value = false;

            return;
        }

        //判断金额是否足够
        if (!saveData.getInstance().loseGlods(15000))
        {
            NotEnoughMoney();

            // The flag is cleared before the untick for the same re-entry reason as in
            // PropMaxCheck.
            saveData.getInstance().setIsBuyTwoGolds(false);

            m_propSet[1].value = false;
        }
        else
        {
            //弹出对话框（提醒购买成功）
            BuySuccess();

            m_propSet[1].value = true;

            saveData.getInstance().setIsBuyTwoGolds(true);
        }
    }

    //双倍耐久度保存
    public void PropDoubleCheck()
    {

        // Same pattern as the other two items at 10000: unticking a bought item refunds it,
        // ticking pays for it.
        if (!m_propSet[2].value)
        {
            if (!saveData.getInstance().getIsBuyTwoEnergy())
            {
                return;
            }
            float golds = saveData.getInstance().getGolds();

            golds = golds + 10000;

            saveData.getInstance().setGlods(golds);
            saveData.getInstance().setIsBuyTwoEnergy(false);


            m_propSet[2].value = false;
            return;
        }

        //判断金额是否足够
        if (!saveData.getInstance().loseGlods(10000))
        {
            NotEnoughMoney();

            // The flag is cleared before the untick, so a call back here on the untick finds
            // nothing to refund.
            saveData.getInstance().setIsBuyTwoEnergy(false);

            m_propSet[2].value = false;

        }
        else
        {
            //弹出对话框（提醒购买成功）
            BuySuccess();

            m_propSet[2].value = true;

            saveData.getInstance().setIsBuyTwoEnergy(true);
        }
    }

    //购买车辆
    public void BuyCar()
    {

        //判断金额是否足够
        int buyMoney = int.Parse(m_buyCarMoney.text);

        if (!saveData.getInstance().loseGlods(buyMoney))
        {
            NotEnoughMoney();
        }
        else
        {
            //弹出对话框（提醒购买成功）
            BuySuccess();

            //修改存储
            saveData.getInstance().buyCarID(currentCarId);

            //重新刷新
            reFreshCarProperties();

        }


    }

    //金额不足弹框
    public void NotEnoughMoney()
    {
        // Both popups play their TweenAlpha forward to fade in.
        m_notEnoughMoney.GetComponent<TweenAlpha>().PlayForward();
    }

    //购买成功弹框
    public void BuySuccess()
    {
        m_buySuccess.GetComponent<TweenAlpha>().PlayForward(); 
    }
}
