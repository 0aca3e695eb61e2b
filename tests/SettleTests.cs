/*
 * Settlement is checked by ending a race or forcing its end state, then opening the settle scene
 * through Settle, which runs a frame and calls reFreashSettleInfo. Each refresh pays the reward
 * into the golds again, which the win test uses to see the doubled reward and the target level
 * change.
 */
using UnityEngine;
using Xunit;

public class SettleTests
{
    static NGUI_DATA_Settle Settle()
    {
        NGUI_DATA_Settle settle = Scenes.Settle();
        Host.Frame();
        settle.reFreashSettleInfo();
        return settle;
    }

    [Fact]
    public void AWinPaysTheModesRewardByPlaceDoubledWithTheItemAndOpensTheTargetLevelOnce()
    {
        saveData data = Game.Start();
        Scenes.Race r = Game.Race(1, 1);
        Input.acceleration = new Vector3(-0.4f, 0, 0);
        PowerEngine.isDrifting = true;
        Game.Drive(r, 2);
        r.car.SendMessage("OnCollisionEnter", new Collision(r.leftSide));
        r.car.SendMessage("OnCollisionExit", new Collision(r.leftSide));
        // These fields force the end state: two laps done in 2nd place against a target of 2nd, at
        // 125.4 seconds.
        r.self.circleCount = 2;
        r.self.mingCi = 2;
        r.mode.JingSu_ModeTarget = 2;
        r.self.gameRunTime = 125.4f;
        Host.Frame();
        NGUI_DATA_Settle settle = Settle();
        // 125.4 seconds shows as 02 minutes and 05 seconds.
        Assert.Equal(new[] { "02", "05", "2", "41" }, new[] { settle.runTime[0].text, settle.runTime[1].text, settle.Ranking_Num.text, settle.shiftMeters.text });
        Assert.True(settle.Victory.activeSelf && settle.m_WinFont.gameObject.activeSelf);
        Assert.False(settle.Failed.activeSelf);
        Assert.Equal("2000", settle.awardMoney.text);
        // The 2000 reward for 2nd place lifts 30000 to 32000.
        Assert.Equal(32000, data.getGolds());
        Assert.Equal(1, data.getIsLevelLock()[0, 1]);
        Assert.Equal(new[] { 0, 1, 1, 1, 1, 1 }, data.getMaxLevelIsLock());

        data.setIsBuyTwoGolds(true);
        r.mode.targetLockLevel = new[] { 6, 1 };
        // With the double item, this refresh pays 4000 on top, giving 36000, and targetLockLevel
        // {6, 1} opens row 5, column 1.
        settle.reFreashSettleInfo();
        Assert.Equal("4000", settle.awardMoney.text);
        Assert.Equal(36000, data.getGolds());
        Assert.Equal(1, data.getIsLevelLock()[5, 1]);
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 0 }, data.getMaxLevelIsLock());
        // A further refresh also sets the last entry.
        settle.reFreashSettleInfo();
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, data.getMaxLevelIsLock());
    }

    [Fact]
    public void ALossPays100Or200WithTheItemAndShowsTheModesText()
    {
        saveData data = Game.Start();
        Scenes.Race r = Game.Race(2, 2);
        r.mode.XianShi_ModeTime = 0.5f;
        Host.Run(0.5f);
        NGUI_DATA_Settle settle = Settle();
        Assert.True(settle.Failed.activeSelf && settle.m_FailedFont.gameObject.activeSelf);
        Assert.False(settle.Victory.activeSelf);
        Assert.Equal("TIME OVER YOU LOSE!", settle.m_FailedFont.text);
        Assert.Equal("100", settle.awardMoney.text);
        Assert.Equal(30100, data.getGolds());

        data.setIsBuyTwoGolds(true);
        r = Game.Race(3, 3);
        r.mode.DieOut_ModeTime = 0.5f;
        Host.Run(0.5f);
        // With the item the elimination loss pays 200 instead of 100.
        settle = Settle();
        Assert.Equal("YOU ARE ELIMINATED!", settle.m_FailedFont.text);
        Assert.Equal(Color.red, settle.m_FailedFont.color);
        Assert.Equal("200", settle.awardMoney.text);
        Assert.Equal(30300, data.getGolds());
        // Neither loss changed the max level list.
        Assert.Equal(new[] { 0, 1, 1, 1, 1, 1 }, data.getMaxLevelIsLock());
    }
}
