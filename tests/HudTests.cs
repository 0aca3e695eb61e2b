/*
 * Checks the race HUD: each case builds a race, steps Host time and reads the NGUI labels, fill
 * bars, toggled objects and tweens the HUD owns. It also reads the button positions and tip counts
 * kept in saveData. Some cases build several races in turn; each Game.Race replaces the scene,
 * while the saveData object survives.
 */
using UnityEngine;
using Xunit;

public class HudTests
{
    [Fact]
    public void TheHudShowsSpeedPlaceLapsPaddedLapTimeAndBothNitroBars()
    {
        Game.Start();
        Scenes.Race r = Game.Race(1, 1);
        NGUI_DATA_OutCar hud = r.hud;
        Game.Drive(r, 1);
        Assert.Equal("75", hud.m_Speed.text);
        Assert.Equal(new[] { "4", "4" }, new[] { hud.m_Rank[0].text, hud.m_Rank[1].text });
        Assert.Equal(new[] { "2", "1" }, new[] { hud.m_Round[0].text, hud.m_Round[1].text });
        // 65.21 s splits into 1 minute and 5.21 seconds; the minutes label is padded to two
        // digits, and the seconds label to two digits with two decimals, after the two steps have
        // added to the time, giving 05.25.
        r.self.circle_maxtime_linshi[0] = 65.21f;
        Host.Run(2 * Host.Step);
        Assert.Equal(new[] { "01", "05.25" }, new[] { hud.m_Time[0].text, hud.m_Time[1].text });

        r.energy.energy_Value = 50;
        Host.Frame();
        // Each bar holds 100 energy: 50 fills the first bar halfway, and 150 fills the first bar
        // and half of the second.
        Assert.Equal(new[] { 0.5f, 0 }, new[] { hud.m_N2OBar[0].fillAmount, hud.m_N2OBar[1].fillAmount });
        r.energy.energy_Value = 150;
        Host.Frame();
        Assert.Equal(new[] { 1, 0.5f }, new[] { hud.m_N2OBar[0].fillAmount, hud.m_N2OBar[1].fillAmount });

        // Three crossings of the line move the second lap label from 1 to 2, and within 0.5 s they
        // start the tweens on the top and bottom sprites.
        r.Cross(r.car);
        r.Cross(r.car);
        r.Cross(r.car);
        Host.Run(0.5f);
        Assert.Equal("2", hud.m_Round[1].text);
        Assert.True(hud.Sprite_Top.GetComponent<TweenPosition>().factor > 0);
        Assert.True(hud.Sprite_Bottom.GetComponent<TweenPosition>().factor > 0);
    }

    [Fact]
    public void EachModeShowsItsOwnTarget()
    {
        Game.Start();
        // These are the expected texts of each mode's target label for modes 1 to 5; only mode 4
        // also fills its metres label, with 100.
        string[] shown = { "1", "120.00", "30.00", "0", "1" };
        for (int mode = 1; mode <= 5; mode++)
        {
            Scenes.Race r = Game.Race(mode, mode, false);
            for (int i = 0; i < 5; i++) Assert.Equal(i == mode - 1, r.hud.TargetByMode[i].activeSelf);
            Assert.Equal(shown[mode - 1], r.hud.TargetByMode[mode - 1].GetComponent<UILabel>().text);
            Assert.Equal(mode == 4 ? "100" : "", r.hud.TargetByMode[3].transform.FindChild("Label-NeedMeters").GetComponent<UILabel>().text);
        }
    }

    [Fact]
    public void TheControlLayoutFollowsTheModeAndTheButtonsAreSavedAndReset()
    {
        saveData data = Game.Start();
        Scenes.Race r = Game.Race(1, 1, false);
        Assert.True(r.hud.IsControlGravity.activeSelf);
        Assert.False(r.hud.IsControlButton.activeSelf);
        // With gravity control the tilt layout shows, while the button set still sits at its
        // default places.
        Assert.Equal(new Vector3(-545, -187, 0), r.hud.ControlButtonSet[0].transform.localPosition);

        // Moving sprite 3 and saving copies its place to button 3 and stores it as the right-drift
        // position; the reset puts both back at (434, −302).
        r.hud.ControlSpriteSet[3].transform.localPosition = new Vector3(300, -200, 0);
        r.hud.SetControlButtonPostion();
        Assert.Equal(new Vector3(300, -200, 0), r.hud.ControlButtonSet[3].transform.localPosition);
        Assert.Equal(new float[] { 300, -200 }, data.getRightDriftPosition());
        r.hud.RestControlButtonPostion();
        Assert.Equal(new Vector3(434, -302, 0), r.hud.ControlSpriteSet[3].transform.localPosition);
        Assert.Equal(new float[] { 434, -302 }, data.getRightDriftPosition());

        data.setIsGravity(false);
        r = Game.Race(1, 1, false);
        Assert.False(r.hud.IsControlGravity.activeSelf);
        Assert.True(r.hud.IsControlButton.activeSelf);
    }

    [Fact]
    public void TheFirstPlayTipPausesOncePerRaceAndAtMostTwicePerControlMode()
    {
        saveData data = Game.Start();
        for (int race = 1; race <= 3; race++)
        {
            Scenes.Race r = Game.Race(1, 1, false);
            // helpTipNum[0, 0] is set to the number of tips that earlier races showed, so the
            // third race starts at 2 and shows none.
            data.helpTipNum[0, 0] = race - 1;
            data.helpTipNum[1, 0] = 0;
            // By 12.2 s the tilt tip is up in the first two races and the game is paused with a
            // time scale of 0.
            Host.Run(12.2f);
            Assert.Equal(race < 3, r.hud.m_helpTip.activeSelf);
            Assert.Equal(race < 3 ? 0 : 1, Time.timeScale);
            if (race < 3)
            {
                Assert.True(r.hud.m_helpTip.transform.FindChild("Tip-Tilt").gameObject.activeSelf);
                Assert.False(r.hud.m_helpTip.transform.FindChild("Tip-Touch").gameObject.activeSelf);
                Assert.Equal(race, data.getHelpTipNum(1));
                r.hud.m_helpTip.SetActive(false);
                Time.timeScale = 1;
                // After the tip is closed and time runs again, it has not come back 3 s later, so
                // it shows only once per race.
                Host.Run(3);
                Assert.False(r.hud.m_helpTip.activeSelf);
            }
        }
        data.setIsGravity(false);
        Scenes.Race touch = Game.Race(1, 1, false);
        // In button mode a separate counter, read with getHelpTipNum(2), starts at 0, and the
        // touch tip shows.
        data.helpTipNum[1, 0] = 0;
        Host.Run(12.2f);
        Assert.True(touch.hud.m_helpTip.transform.FindChild("Tip-Touch").gameObject.activeSelf);
        Assert.Equal(1, data.getHelpTipNum(2));
    }

    [Fact]
    public void EscapePausesOnlyARunningGame()
    {
        Game.Start();
        Scenes.Race r = Game.Race(1, 1);
        TweenScale pause = GameObject.Find("Panel-Pause").GetComponent<TweenScale>();
        // Pressing Escape while the time scale is 0 does nothing; once time runs, the next frame
        // pauses the game and the frame after that starts the pause panel's tween.
        Time.timeScale = 0;
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(0, pause.factor);
        Time.timeScale = 1;
        Host.Frame();
        Assert.Equal(0, Time.timeScale);
        Host.Frame();
        Assert.True(pause.factor > 0);
    }
}
