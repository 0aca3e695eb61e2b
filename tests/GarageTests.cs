/*
 * Checks the garage screen against saveData. Each case selects a car, builds the garage scene and
 * runs one frame so the screen reads the save. It then calls the screen's callbacks as NGUI would
 * and reads coins, car levels, bought items and which controls show. The helpers read an upgrade
 * toggle's lock sprite, its collider, its price label and a dialog's alpha.
 */
using UnityEngine;
using Xunit;

public class GarageTests
{
    /// <summary>
    /// An upgrade counts as locked when its Sprite-Lock child is active, and as clickable when its
    /// box collider is enabled.
    /// </summary>
    static bool Locked(UIToggle upgrade) { return upgrade.transform.FindChild("Sprite-Lock").gameObject.activeSelf; }
    static bool Clickable(UIToggle upgrade) { return upgrade.GetComponent<BoxCollider>().enabled; }
    static string Price(UIToggle upgrade) { return upgrade.transform.FindChild("Label-MoneyLV").GetComponent<UILabel>().text; }
    static float Alpha(GameObject dialog) { return dialog.GetComponent<UISprite>().alpha; }

    static NGUI_DATA_CarFactory Open(int carId)
    {
        Game.Start().setSelectCarID(carId);
        NGUI_DATA_CarFactory garage = Scenes.Garage();
        Host.Frame();
        return garage;
    }

    [Fact]
    public void AnUnownedCarShowsItsPriceLocksEveryUpgradeAndIsBoughtOnlyWithEnoughCoins()
    {
        NGUI_DATA_CarFactory garage = Open(6);
        saveData data = saveData.getInstance();
        Assert.Equal("Bugaron", garage.m_CarName.text);
        Assert.Equal("nadu_S", garage.m_carLevel.spriteName);
        Assert.Equal("60000", garage.m_buyCarMoney.text);
        Assert.True(garage.m_buyAndTakeIn[0].gameObject.activeSelf);
        Assert.Equal("9000", Price(garage.m_conversionSet[0]));
        Assert.All(garage.m_conversionSet, u => Assert.True(Locked(u) && !Clickable(u)));

        // The saved 30000 coins fall short of the 60000 price, so the coins and the −1 level stay
        // the same; after 1 s the not-enough dialog is fully shown and the success dialog stays
        // hidden.
        garage.BuyCar();
        Host.Run(1);
        Assert.Equal(30000, data.getGolds());
        Assert.Equal(-1, data.getCarLevel(6));
        Assert.Equal(1, Alpha(garage.m_notEnoughMoney), 3);
        Assert.Equal(0, Alpha(garage.m_buySuccess));

        data.setSelectCarID(2);
        // The screen is refreshed after the selection changes, so BuyCar acts on car 2, which
        // costs 8000: 30000 − 8000 = 22000. Its level becomes 0 and only the first upgrade slot
        // opens.
        garage.reFreshCarProperties();
        garage.BuyCar();
        Assert.Equal(22000, data.getGolds());
        Assert.Equal(0, data.getCarLevel(2));
        Assert.False(garage.m_buyCarMoney.gameObject.activeSelf);
        Assert.True(garage.m_buyAndTakeIn[1].gameObject.activeSelf);
        Assert.True(!Locked(garage.m_conversionSet[0]) && Clickable(garage.m_conversionSet[0]));
        Assert.True(Locked(garage.m_conversionSet[1]) && !Clickable(garage.m_conversionSet[1]));
    }

    [Fact]
    public void AnUpgradePreviewedOnTheSameScaleRaisesTheLevelAppliesTheStatsAndMovesTheOpenSlot()
    {
        NGUI_DATA_CarFactory garage = Open(1);
        saveData data = saveData.getInstance();
        // Current and previewed values share one scale: stat 2 is 6 now and 6.2 after the upgrade,
        // each divided by 3 and then by 2.7, about 0.741 and 0.765; the previewed top speed of 210
        // out of 400 is 0.525.
        Assert.Equal(6f / 3 / 2.7f, garage.m_properties[2].value, 4);
        Assert.Equal(6.2f / 3 / 2.7f, garage.m_upProperties[2].value, 4);
        Assert.Equal(210 / 400f, garage.m_upProperties[0].value, 4);

        // One upgrade costs 1500 here (30000 − 1500 = 28500). It sets the car's PowerEngine top
        // speed to 210, ticks slot 0 and makes it unclickable, opens slot 1 and leaves slot 2
        // locked.
        garage.carLevelUp();
        Assert.Equal(28500, data.getGolds());
        Assert.Equal(1, data.getCarLevel(1));
        Assert.Equal(210, data.cars[0].GetComponent<PowerEngine>().Maxspeed);
        Assert.Equal("210", garage.m_propertiesValue[0].text);
        Assert.True(garage.m_conversionSet[0].value);
        Assert.True(!Locked(garage.m_conversionSet[0]) && !Clickable(garage.m_conversionSet[0]));
        Assert.True(!Locked(garage.m_conversionSet[1]) && Clickable(garage.m_conversionSet[1]));
        Assert.True(Locked(garage.m_conversionSet[2]));

        // With only 100 coins the next upgrade is refused, and the level and the coins stay the
        // same.
        data.setGlods(100);
        garage.carLevelUp();
        Assert.Equal(1, data.getCarLevel(1));
        Assert.Equal(100, data.getGolds());
    }

    [Fact]
    public void AnItemTickedIsPaidAndFlaggedUntickedIsPaidBackAndRefusedWithoutTheCoins()
    {
        NGUI_DATA_CarFactory garage = Open(1);
        saveData data = saveData.getInstance();
        // The three items together cost all 30000 coins; the double-coins item alone costs 15000,
        // as the refund when it is unticked shows.
        garage.m_propSet[0].value = true;
        garage.PropMaxCheck();
        garage.m_propSet[1].value = true;
        garage.PropGoldCheck();
        garage.m_propSet[2].value = true;
        garage.PropDoubleCheck();
        Assert.Equal(0, data.getGolds());
        Assert.True(data.getIsBuyEnergy() && data.getIsBuyTwoGolds() && data.getIsBuyTwoEnergy());

        garage.m_propSet[1].value = false;
        garage.PropGoldCheck();
        Assert.Equal(15000, data.getGolds());
        Assert.False(data.getIsBuyTwoGolds());

        // 4000 coins are too few for the energy item: nothing is paid, its toggle is reset, and
        // after 1 s the not-enough dialog shows.
        data.setGlods(4000);
        data.setIsBuyEnergy(false);
        garage.m_propSet[0].value = true;
        garage.PropMaxCheck();
        Host.Run(1);
        Assert.Equal(4000, data.getGolds());
        Assert.False(garage.m_propSet[0].value);
        Assert.False(data.getIsBuyEnergy());
        Assert.Equal(1, Alpha(garage.m_notEnoughMoney), 3);
        garage.PropMaxCheck(); // NGUI calls it again for the toggle the refusal reset
        Assert.Equal(4000, data.getGolds());
    }
}
