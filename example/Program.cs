// Starts the game as the engine would and plays one session through every screen: Cover, the
// main menu's screens, a race in each of the five modes and its result. Every value printed is
// read from what the game's scripts show or hold.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Main runs the session in a fixed order. Cover comes first because it creates the saveData that
/// every later step reads through the static data field. The main menu screens follow, then one
/// race per mode in ascending order.
/// </summary>
public static class Program
{
    /// <summary>
    /// Set once by Scenes.Cover in Main and read by every helper; it is null before that, so Cars,
    /// Garage and PlayRace only work after Main's first step.
    /// </summary>
    static saveData data;

    static void Say(string line) { Console.WriteLine(line); }

    /// <summary>
    /// One word per car id 1 to 6, in id order, from getCarLevel; the session treats a level below
    /// zero as a car not yet owned.
    /// </summary>
    static string Cars()
    {
        return string.Join(" ", Enumerable.Range(1, 6).Select(id => data.getCarLevel(id)));
    }

    public static void Main(string[] args)
    {
        // With no argument the save goes to a new temp folder named "racing-save-" plus the Guid's
        // 32 hex digits ("N" format drops the hyphens), so each run starts from an empty folder;
        // passing a folder reuses whatever was saved there before.
        string folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "racing-save-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Say("== Cover (save folder " + folder + ")");
        data = Scenes.Cover(folder);
        // The object that carries saveData, handed to every Host.Clear call made before a new
        // screen or race.
        GameObject keep = data.gameObject;
        // Runs 0.6 s of frames before the first read of the saved values.
        Host.Run(0.6f);
        Say("coins " + data.getGolds() + ", car " + data.getSelectCarID() + ", tilt " + data.getIsGravity() + ", sensitivity " + data.getDelicacy() + ", volume " + data.getSoundVolume() + ", car levels " + Cars());

        MainMenu(keep);
        int[,] modes = data.getRoadMode();
        for (int mode = 1; mode <= 5; mode++)
        {
            int track = 0, slot = 0;
            // Walks slots 0 to 3 of a track, then moves on to the next track, and stops at the
            // first cell holding this mode. Example: if mode 3 first appears at [1,2], slot goes
            // 0,1,2,3,0 (track becomes 1),1,2. Each mode 1 to 5 must appear in the grid; otherwise
            // track runs past the last row and the indexer throws.
            while (modes[track, slot] != mode) { slot = (slot + 1) % 4; if (slot == 0) track++; }
            Host.Clear(keep);
            PlayRace(mode, track, slot);
        }
        // One string per track 0 to 5, each joining that track's four lock flags, so a row prints
        // like "TrueFalseFalseFalse"; the lock grid must be at least 6 by 4.
        Say("== Session over: coins " + data.getGolds() + ", open slots " + string.Join(" ", Enumerable.Range(0, 6).Select(t => string.Concat(Enumerable.Range(0, 4).Select(s => data.getIsLevelLock()[t, s])))));
    }

    /// <summary>
    /// Four screens in order: hall, settings, garage, exit panel. Each is built by Scenes and gets
    /// one Host.Frame before its fields are read.
    /// </summary>
    static void MainMenu(GameObject keep)
    {
        Host.Clear(keep);
        Application.loadedLevelName = "mainMenu";
        Say("== mainMenu: hall");
        NGUI_DATA_Hall hall = Scenes.Hall();
        Host.Frame();
        Say("name " + hall.playerName.text + ", coins " + hall.playerMoney.text + ", car model turned " + hall.carInCenter.localEulerAngles.y.ToString("F0") + " degrees");

        Say("== settings");
        // The platform reads as Android only while the settings screen is built and runs its first
        // frame; it is set back before any of its buttons is pressed.
        Application.platform = RuntimePlatform.Android;
        NGUI_Opration set = Scenes.Settings();
        Host.Frame();
        Application.platform = RuntimePlatform.LinuxPlayer;
        // Toggle 0 is read as the tilt choice; the bars print with two decimals.
        Say("shown: tilt " + set.m_controlButton[0].value + ", sensitivity bar " + set.m_sensitivity.value.ToString("F2") + ", volume bar " + set.m_voice.value.ToString("F2"));
        set.setControlToButton();
        Say("buttons chosen: tilt stored " + data.getIsGravity());
        set.setControlToGravity();
        set.AddSensitivityByButton();
        set.AddSensitivityByButton();
        set.SubVoiceByButton();
        // GlobalVariate.musicVolume is printed next to the saved volume, so both can be compared
        // after the one volume step down.
        Say("tilt chosen, sensitivity +2, volume -1: tilt " + data.getIsGravity() + ", sensitivity " + data.getDelicacy().ToString("F2") + ", volume " + data.getSoundVolume().ToString("F2") + ", music " + GlobalVariate.musicVolume.ToString("F2"));

        Say("== garage");
        // Remembered so the race can fall back to this car if the one tried below is not bought.
        int owned = data.getSelectCarID();
        // Picks the first car id whose level is below zero. Example: levels "0 0 -1 -1 -1 -1" pick
        // car 3. FirstOrDefault gives 0 when every car is owned, and then the selection is left as
        // it was.
        int car = Enumerable.Range(1, 6).FirstOrDefault(id => data.getCarLevel(id) < 0);
        if (car > 0) data.setSelectCarID(car);
        NGUI_DATA_CarFactory garage = Scenes.Garage();
        Host.Frame();
        Garage(garage, "car " + data.getSelectCarID());
        // The first buy/take-in button being active is what Garage prints as "not owned", so
        // buying is only tried then.
        if (garage.m_buyAndTakeIn[0].gameObject.activeSelf)
        {
            garage.BuyCar();
            Garage(garage, "buy pressed");
        }
        Upgrade(garage, "upgrade pressed");
        // Turns the second item toggle on before PropGoldCheck, which then decides the
        // double-coins purchase shown next.
        garage.m_propSet[1].value = true;
        garage.PropGoldCheck();
        Say("double coins item: " + data.getIsBuyTwoGolds() + ", coins " + data.getGolds());
        Upgrade(garage, "upgrade pressed again");
        // Both dialogs start at alpha 0 with their tweens from 0, so this second of frames lets
        // either tween play before the alphas are read.
        Host.Run(1);
        Say("not-enough dialog alpha " + garage.m_notEnoughMoney.GetComponent<UISprite>().alpha.ToString("F1") + ", bought dialog alpha " + garage.m_buySuccess.GetComponent<UISprite>().alpha.ToString("F1"));
        // The race takes a car the player owns: back to the one selected before if this one wasn't bought.
        if (data.getCarLevel(data.getSelectCarID()) < 0) data.setSelectCarID(owned);

        Say("== exit panel");
        NGUI_Quit quit = Scenes.Quit();
        Host.Frame();
        // Three Escape presses: one on LinuxPlayer, then two on Android, the last read after only
        // 0.1 s. The key is released only after the third press, and the platform is set back
        // first.
        Host.Press(KeyCode.Escape);
        Host.Run(1.2f);
        Say("Escape: panel open " + quit.m_panelExit.activeSelf);
        Application.platform = RuntimePlatform.Android;
        Host.Press(KeyCode.Escape);
        Host.Run(1.2f);
        Say("Escape: panel open " + quit.m_panelExit.activeSelf);
        Host.Press(KeyCode.Escape);
        Host.Run(0.1f);
        Say("Escape on Android: panel open " + quit.m_panelExit.activeSelf);
        Application.platform = RuntimePlatform.LinuxPlayer;
        Host.Release(KeyCode.Escape);
    }

    /// <summary>Presses the next upgrade while the screen lets an upgrade toggle be clicked.</summary>
    static void Upgrade(NGUI_DATA_CarFactory g, string step)
    {
        // Any is false for an empty array too, so no toggles means no press. Each toggle must
        // carry a BoxCollider, which Scenes.Garage adds.
        if (!g.m_conversionSet.Any(t => t.GetComponent<BoxCollider>().enabled)) return;
        g.carLevelUp();
        Garage(g, step);
    }

    static void Garage(NGUI_DATA_CarFactory g, string step)
    {
        // Each level toggle prints its price label, plus "L" when its lock sprite is active, e.g.
        // "500L". FindChild returns null for a missing child, so these names must match the ones
        // Scenes.Garage creates.
        string[] lv = g.m_conversionSet.Select(t => t.transform.FindChild("Label-MoneyLV").GetComponent<UILabel>().text + (t.transform.FindChild("Sprite-Lock").gameObject.activeSelf ? "L" : "")).ToArray();
        // The price is printed only while its label's object is active.
        Say(step + (g.m_buyAndTakeIn[0].gameObject.activeSelf ? " (not owned)" : " (owned)") + ": " + g.m_CarName.text + " class " + g.m_carLevel.spriteName + ", stats " + string.Join("/", g.m_propertiesValue.Select(l => l.text))
            + ", bars " + string.Join("/", g.m_properties.Select(b => b.value.ToString("F2"))) + ", next " + string.Join("/", g.m_upProperties.Select(b => b.value.ToString("F2")))
            + (g.m_buyCarMoney.gameObject.activeSelf ? ", price " + g.m_buyCarMoney.text : "") + ", upgrades " + string.Join(" ", lv)
            + ", coins " + data.getGolds() + ", levels " + Cars());
    }

    static void Hud(Scenes.Race r)
    {
        NGUI_DATA_OutCar h = r.hud;
        // Place and lap print the second label over the first. Scenes.Hud presets m_Round[0] to
        // "1". Only the first four of the six time labels are read.
        Say("  speed " + h.m_Speed.text + ", place " + h.m_Rank[1].text + "/" + h.m_Rank[0].text + ", lap " + h.m_Round[1].text + "/" + h.m_Round[0].text
            + ", lap times " + h.m_Time[0].text + ":" + h.m_Time[1].text + " " + h.m_Time[2].text + ":" + h.m_Time[3].text
            + ", N2O " + h.m_N2OBar[0].fillAmount.ToString("F2") + "/" + h.m_N2OBar[1].fillAmount.ToString("F2")
            + ", target " + h.TargetByMode[gameMode.game_Mode_num - 1].GetComponent<UILabel>().text + ", sounds [" + Sounds() + "]");
    }

    static string Sounds()
    {
        // Every object tagged "musiceffect", with "(Clone)" cut from its name; names starting with
        // "Engine" also show their volume, e.g. "Engine_march 0.50".
        return string.Join(",", GameObject.FindGameObjectsWithTag("musiceffect").Select(s => s.name.Replace("(Clone)", "") + (s.name.StartsWith("Engine") ? " " + s.GetComponent<AudioSource>().volume.ToString("F2") : "")));
    }

    /// <summary>
    /// Drives one race as a chain of timed Host.Run phases, then reads the result panel.
    /// </summary>
    static void PlayRace(int mode, int track, int slot)
    {
        // The level comes from the same [track, slot] cell as the mode. The map id is 1-based and
        // must be set before PlayGame, which builds the road from getSelectMapID.
        int level = data.getRoadLevel()[track, slot];
        data.setSelectMapID(track + 1);
        Scenes.Race r = Scenes.PlayGame(mode, level);
        Say("== playGame: mode " + mode + ", " + data.applyRunaway.name + " slot " + slot + ", level " + level);
        // The level's own settings, as its scene would hold them.
        r.mode.targetLockLevel = slot < 3 ? new[] { track + 1, slot + 1 } : new[] { track + 2, 0 };
        // These shorten the limits from the class defaults of 120 and 30 s. gameMode ends mode 2
        // once 15 - gameRunTime reaches 0, and in mode 3 it removes the last place every 16 s.
        r.mode.XianShi_ModeTime = 15;
        r.mode.DieOut_ModeTime = 16;
        float rpm = 0;
        // The lambda reads rpm when it runs, not when it is made, so setting rpm later changes the
        // later runs.
        Action physics = () => r.Move(rpm);
        // GlobalVariate.delaytime puts the start signal at 11 s, so this run ends half a second
        // after it, with the wheels at 0 rpm throughout.
        Host.Run(11.5f, physics);
        Say("  countdown done: mask alpha " + GameObject.FindGameObjectWithTag("cameramask").GetComponent<UISprite>().alpha.ToString("F2") + ", 'GO' shown " + r.countdown.index[3].activeSelf + ", touch block " + GameObject.FindGameObjectWithTag("cameramask").GetComponent<BoxCollider>().size);
        rpm = 500;
        Host.Run(1.2f, physics);
        if (r.hud.m_helpTip.activeSelf)
        {
            Say("  first-play tip shown, time scale " + Time.timeScale + " (tilt tip " + r.hud.m_helpTip.transform.FindChild("Tip-Tilt").gameObject.activeSelf + ")");
            r.hud.m_helpTip.SetActive(false);
            // Move advances the car by Time.deltaTime, so the time scale is set back to 1 after
            // hiding the tip, whatever it was while the tip showed.
            Time.timeScale = 1;
        }
        if (mode == 1)
        {
            // Only in mode 1: moves the left N2O sprite, saves the layout, prints it, then resets
            // all four control positions and prints those.
            r.hud.ControlSpriteSet[0].transform.localPosition = new Vector3(-500, -150, 0);
            r.hud.SetControlButtonPostion();
            Say("  left N2O button moved to " + string.Join(",", data.getLeftN2OPosition()) + ", button at " + r.hud.ControlButtonSet[0].transform.localPosition);
            r.hud.RestControlButtonPostion();
            Say("  reset: left N2O " + string.Join(",", data.getLeftN2OPosition()) + ", right N2O " + string.Join(",", data.getRightN2OPosition()) + ", left drift " + string.Join(",", data.getLeftDriftPosition()) + ", right drift " + string.Join(",", data.getRightDriftPosition()));
        }
        Hud(r);
        Input.acceleration = new Vector3(0.3f, 0, 0);
        Host.Run(0.5f, physics);
        Say("  tilt 0.3: steering " + r.power._ishorizontal.ToString("F2") + ", front wheels " + r.wheels[0].steerAngle.ToString("F1") + " degrees");
        // gameMode adds driftdistance to its drift total only when isDrifting turns from true to
        // false. Mode 4 gets 6 s here against its 100 m target.
        PowerEngine.isDrifting = true;
        Input.acceleration = new Vector3(-0.4f, 0, 0);
        Host.Run(mode == 4 ? 6 : 2, physics);
        Say("  drifting: distance " + PowerEngine.driftdistance.ToString("F1") + " m, energy " + r.energy.energy_Value.ToString("F2"));
        Hud(r);
        Input.acceleration = Vector3.zero;
        Host.Run(0.5f, physics);
        r.Touch("energy_Yellow");
        Say("  drift over: drifting " + PowerEngine.isDrifting + "; yellow pickup: energy " + r.energy.energy_Value.ToString("F1"));
        r.energy.energyStart();
        Host.Run(3.5f, physics);
        // The second energyStart comes 3.5 s after the first, so the print shows what a repeat
        // inside that gap does.
        r.energy.energyStart();
        Host.Run(0.5f, physics);
        Say("  nitro, then again in the window: double boost " + r.energy.energy_second + ", cap " + r.power.Maxspeed + ", energy " + r.energy.energy_Value.ToString("F1") + ", camera fov " + SmoothFollow.camerafeild.ToString("F0"));
        Hud(r);
        Host.Run(2, physics);
        r.Touch("jiasudai");
        Host.Run(1, physics);
        Say("  boost strip: cap " + r.power.Maxspeed + ", strip pool " + r.energy.energyVaule_extra.ToString("F1"));
        // A Collision built from the left side is sent to the car's scripts, and the exit follows
        // 0.1 s later, so the sound list is read while the touch is active.
        r.car.SendMessage("OnCollisionEnter", new Collision(r.leftSide));
        Host.Run(0.1f, physics);
        Say("  side touch: sounds [" + Sounds() + "]");
        r.car.SendMessage("OnCollisionExit", new Collision(r.leftSide));
        // At most 60 runs of 2 s, so 120 s of frames, stopping early once gameMode ends the race;
        // the HUD is printed after the first run only.
        for (int i = 0; i < 60 && !r.mode.isGameOver; i++)
        {
            Host.Run(2, physics);
            if (i == 0) Hud(r);
        }
        Say("  race over: laps " + r.self.circleCount + "/" + r.self.run_circle + ", place " + r.self.mingCi + ", brakes " + r.wheels[0].brakeTorque);
        NGUI_DATA_Settle settle = Scenes.Settle();
        Host.Frame();
        // The result is refreshed explicitly after the panel's first frame, then read.
        settle.reFreashSettleInfo();
        Say("  result: time " + settle.runTime[0].text + ":" + settle.runTime[1].text + ", place " + settle.Ranking_Num.text + ", drift " + settle.shiftMeters.text + " m, "
            + (settle.Victory.activeSelf ? "WIN" : settle.m_FailedFont.text) + ", reward " + settle.awardMoney.text + ", coins " + data.getGolds()
            + ", target slot open " + data.getIsLevelLock()[r.mode.targetLockLevel[0] - 1, r.mode.targetLockLevel[1]]);
    }
}
