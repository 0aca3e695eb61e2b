using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void HallShowsTheNameTheCoinsAndTurnsTheModelToTheSelectedCar()
    {
        Game.Start().setSelectCarID(3);
        NGUI_DATA_Hall hall = Scenes.Hall();
        Host.Frame();
        Assert.Equal("Tom", hall.playerName.text);
        Assert.Equal("30000", hall.playerMoney.text);
        // Selecting car 3 turns the central model to 120 degrees about y.
        Assert.Equal(120, hall.carInCenter.localEulerAngles.y, 2);
    }

    [Fact]
    public void EscapeTogglesTheExitPanelAndOnAndroidTheInterstitialShowsOnlyAsItOpens()
    {
        Game.Start();
        NGUI_Quit quit = Scenes.Quit();
        Host.Frame();
        Application.platform = RuntimePlatform.Android;
        string ads = Game.Output(() => { Host.Press(KeyCode.Escape); Host.Frame(); });
        Assert.True(quit.m_panelExit.activeSelf);
        Assert.Contains("interstitial", ads);
        // After 1.2 s a second Escape closes the panel without asking for another ad.
        ads = Game.Output(() => { Host.Run(1.2f); Host.Press(KeyCode.Escape); Host.Run(0.5f); });
        Assert.False(quit.m_panelExit.activeSelf);
        Assert.DoesNotContain("interstitial", ads);
    }

    [Fact]
    public void SettingsShowWhatIsStoredAndEachCallbackStoresItsValueWithinTheSlidersEnds()
    {
        saveData data = Game.Start();
        Application.platform = RuntimePlatform.Android;
        NGUI_Opration set = Scenes.Settings();
        Assert.Contains("banner", Game.Output(Host.Frame));
        Assert.True(set.m_controlButton[0].value);
        Assert.Equal(0.5f, set.m_sensitivity.value, 3);
        Assert.Equal(1, set.m_voice.value);

        set.setControlToButton();
        Assert.False(data.getIsGravity());
        // Sensitivity rises to 2.1, and two more presses stop at the top value of 3; six presses
        // down stop at 0.
        set.AddSensitivityByButton();
        Assert.Equal(2.1f, data.getDelicacy(), 3);
        set.AddSensitivityByButton();
        set.AddSensitivityByButton();
        Assert.Equal(3, data.getDelicacy(), 3);
        set.AddVoiceByButton();
        // The volume moves in steps of 0.2: a press up from 1 stays at 1, a press down gives 0.8,
        // and the same value goes to the shared music volume.
        Assert.Equal(1, data.getSoundVolume());
        set.SubVoiceByButton();
        Assert.Equal(0.8f, data.getSoundVolume(), 3);
        Assert.Equal(0.8f, GlobalVariate.musicVolume, 3);
        for (int i = 0; i < 6; i++) set.SubSensitivityByButton();
        Assert.Equal(0, data.getDelicacy());

        // A new settings scene shows what was stored: button control and a volume of 0.8.
        NGUI_Opration shown = Scenes.Settings();
        Host.Frame();
        Assert.True(shown.m_controlButton[1].value);
        Assert.False(shown.m_controlButton[0].value);
        Assert.Equal(0.8f, shown.m_voice.value, 3);
        set.setControlToGravity();
        Assert.True(data.getIsGravity());
    }
}
