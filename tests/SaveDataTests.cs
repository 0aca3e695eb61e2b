/*
 * Saving is checked by pointing the game at a new folder, changing values through saveData
 * setters, then calling Game.Start on the same folder and reading them back, which shows each
 * change reached the XML files. The first-run test goes through Scenes.Cover after Game.Reset to
 * watch the files being copied and then read. Two tests switch to a culture that writes a decimal
 * comma and set the invariant culture back at their end.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveDataTests
{
    [Fact]
    public void FirstRunCopiesTheFilesReadsThemHalfASecondLaterAndASecondStartReadsWhatWasSaved()
    {
        string folder = Game.NewFolder();
        Game.Reset();
        saveData data = Scenes.Cover(folder);
        // At 0.4 seconds the four files exist, but golds still read 0 because nothing is loaded
        // yet.
        Host.Run(0.4f);
        foreach (string file in new[] { "system.xml", "refit.xml", "AI.xml", "LEVEL.xml" })
            Assert.True(File.Exists(Path.Combine(folder, file)), file);
        Assert.Equal(0, data.getGolds());
        // Another 0.2 seconds passes the half-second mark and the start values are in: 30000
        // golds, car 1 selected, the first car level at 0 and the rest at -1.
        Host.Run(0.2f);
        Assert.Equal(30000, data.getGolds());
        Assert.Equal(1, data.getSelectCarID());
        Assert.Equal(new[] { 0, -1, -1, -1, -1, -1 }, data.carsLevel);

        data.setGlods(1234);
        // Buying car 3 takes its level from -1 to 0, and both changes survive the restart.
        data.buyCarID(3);
        data = Game.Start(folder);
        Assert.Equal(1234, data.getGolds());
        Assert.Equal(0, data.getCarLevel(3));
    }

    [Fact]
    public void EachSetterWritesSystemXmlSoAFreshStartReadsItBack()
    {
        string folder = Game.NewFolder();
        saveData data = Game.Start(folder);
        CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a device that writes a decimal comma
        data.setIsGravity(false);
        data.setSoundVolume(0.4f);
        data.setDelicacy(2.4f);
        data.setSelectCarID(5);
        data.setGlods(777);
        data.setSelectMapID(3);
        data.setLeftDriftPosition(-1, -2);
        data.setRightDriftPosition(3, 4);
        data.setLeftN2OPosition(-5, -6);
        data.setRightN2OPosition(7, 8);
        data.addHelpTipNum(2);
        data.setMaxLevelIsLock(2, 0);
        // The field set to 7 is not what gets saved: after the restart the help tip number reads
        // 1.
        data.helpTipNumber = 7;
        data.addHelpTipNumber();
        // 778 is one more than the 777 held, so the loss is refused and the golds stay.
        Assert.False(data.loseGlods(778));
        Assert.Equal(777, data.getGolds());

        data = Game.Start(folder);
        Assert.False(data.getIsGravity());
        Assert.Equal(0.4f, data.getSoundVolume());
        // The float values come back exact although they were written under a decimal comma
        // culture.
        Assert.Equal(2.4f, data.getDelicacy());
        Assert.Equal(5, data.getSelectCarID());
        Assert.Equal(777, data.getGolds());
        Assert.Equal(3, data.getSelectMapID());
        Assert.Equal(new float[] { -1, -2 }, data.getLeftDriftPosition());
        Assert.Equal(new float[] { 3, 4 }, data.getRightDriftPosition());
        Assert.Equal(new float[] { -5, -6 }, data.getLeftN2OPosition());
        Assert.Equal(new float[] { 7, 8 }, data.getRightN2OPosition());
        Assert.Equal(0, data.getHelpTipNum(1));
        Assert.Equal(1, data.getHelpTipNum(2));
        // setMaxLevelIsLock(2, 0) cleared the second entry, so its first argument counts from 1.
        Assert.Equal(new[] { 0, 0, 1, 1, 1, 1 }, data.getMaxLevelIsLock());
        Assert.Equal(1, data.getHelpTipNumber());
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    [Fact]
    public void SetAICarValueReadsTheLevelsRaceSetup()
    {
        saveData data = Game.Start();
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        data.setAICarValue(1);
        Assert.Equal(2, data.getGameCircle());
        Assert.Equal(2, AI_power.gameCirle);
        Assert.Equal(3, data.AI_Car_Count);
        // The car count is the 3 AI cars plus the player, who starts in 4th place.
        Assert.Equal(4, data.getCarsNum());
        Assert.Equal(4, data.playerMingci);
        Assert.Equal(new Vector3(3, 0.5f, -18), data.carPoint);
        Assert.Equal(data.AI_car, data.applyAICar);
        Assert.Equal(175, data.AI_Car_Speed[1, 0]);
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    [Fact]
    public void BuyingAndUpgradingACarChangeRefitXmlAndTheStatsAppliedToTheCar()
    {
        string folder = Game.NewFolder();
        saveData data = Game.Start(folder);
        data.buyCarID(2);
        Assert.Equal(0, data.getCarLevel(2));
        // An upgrade returns true and raises the level from 0 to 1; the eight values are the level
        // 1 stats.
        Assert.True(data.setCarValue(2));
        Assert.Equal(1, data.getCarLevel(2));
        Assert.Equal(new float[] { 235, 720, 6.4f, 3, 7.2f, 2, 25, 3000 }, data.getCarValue(2));

        data.setApplyCar(2);
        // Car ID 2 is applied to cars[1]: max speed, first gear ratio, Android steering limits and
        // first speed-up come from entries 0, 1, 2 and 3, and 6.
        PowerEngine power = data.cars[1].GetComponent<PowerEngine>();
        Assert.Equal(235, power.Maxspeed);
        Assert.Equal(720, power.GearRatio[0]);
        Assert.Equal(new[] { 6.4f, 3 }, new[] { power._steer_max_android, power._steer_min_android });
        Assert.Equal(25, data.cars[1].GetComponent<energyControl>().danqi_First_Speed_Up);
        data.setIsGravity(false);
        // With gravity off, applying again fills the edit steering from entries 4 and 5 and leaves
        // the Android limits as they were.
        data.setApplyCar(2);
        Assert.Equal(new[] { 7.2f, 2 }, new[] { power._steer_max_edit, power._steer_min_edit });
        Assert.Equal(6.4f, power._steer_max_android);

        // Four more upgrades reach level 5; the next returns false and leaves refit.xml's text
        // unchanged.
        for (int i = 1; i < 5; i++) data.setCarValue(2);
        string refit = File.ReadAllText(Path.Combine(folder, "refit.xml"));
        Assert.False(data.setCarValue(2));
        Assert.Equal(5, data.getCarLevel(2));
        Assert.Equal(refit, File.ReadAllText(Path.Combine(folder, "refit.xml")));

        Assert.Equal(0, data.getIsLevelLock()[0, 2]);
        // setIsLevelLock(1, 2) sets row 0, column 2, so its first argument counts from 1 and its
        // second from 0.
        data.setIsLevelLock(1, 2);
        Assert.Equal(1, data.getIsLevelLock()[0, 2]);
    }
}
