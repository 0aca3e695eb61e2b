// Test helpers: a fresh engine with the Cover scene run, races built with example/'s Scenes.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    public static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "racing-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>An empty scene, the device as at launch and the game's shared flags as at launch.</summary>
    public static void Reset()
    {
        Host.Clear();
        Application.platform = RuntimePlatform.LinuxPlayer;
        Screen.width = 800;
        Screen.height = 480;
        GlobalVariate.iscollider = GlobalVariate.iscollider_car = GlobalVariate.IsPrefectRuning = false;
        GlobalVariate.musicVolume = 1;
        PowerEngine.isDrifting = false;
        PowerEngine.driftdistance = 0;
        PowerEngine._speedupScale = 0;
        NGUI_DATA_OutCar.isShowHelpTip = false;
        SmoothFollow.camerafeild = 70;
    }

    /// <summary>The Cover scene run on a save folder until saveData has read its files.</summary>
    public static saveData Start(string folder = null)
    {
        Reset();
        saveData data = Scenes.Cover(folder ?? NewFolder());
        Host.Run(0.6f);
        return data;
    }

    /// <summary>The race scene in place of the last one, the first-play tips already seen twice; with go, run to the start signal.</summary>
    public static Scenes.Race Race(int mode, int level, bool go = true)
    {
        saveData data = saveData.getInstance();
        Host.Clear(data.gameObject);
        data.helpTipNum[0, 0] = data.helpTipNum[1, 0] = 2;
        Scenes.Race r = Scenes.PlayGame(mode, level);
        Host.Run(go ? GlobalVariate.delaytime + 0.1f : Host.Step);
        return r;
    }

    public static void Drive(Scenes.Race r, float seconds, float rpm = 500)
    {
        Host.Run(seconds, () => r.Move(rpm));
    }

    /// <summary>What the action prints.</summary>
    public static string Output(Action action)
    {
        TextWriter was = Console.Out;
        StringWriter text = new StringWriter();
        Console.SetOut(text);
        try { action(); } finally { Console.SetOut(was); }
        return text.ToString();
    }
}
