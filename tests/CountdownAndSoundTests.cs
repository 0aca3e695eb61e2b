/*
 * Runs the race's opening sequence and its sound objects on Host time, reading the camera mask,
 * the countdown object and which tagged sound objects exist. The countdown case builds the race
 * without the start run, so every stage is seen from the beginning. Playing lists the active
 * sounds by finding each object tagged musiceffect.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CountdownAndSoundTests
{
    [Fact]
    public void TheCountdownFadesTheMaskShowsThreeTwoOneGoLiftsTheTouchBlockAndIsRemoved()
    {
        Game.Start();
        Scenes.Race r = Game.Race(1, 1, false);
        UISprite mask = GameObject.FindGameObjectWithTag("cameramask").GetComponent<UISprite>();
        // The mask's collider covers the screen and blocks touches until Go, when its size drops
        // to zero.
        Assert.Equal(new Vector3(44.71f, 44.42f, 1), mask.GetComponent<BoxCollider>().size);
        Assert.All(r.countdown.index, o => Assert.False(o.activeSelf));
        Host.Run(1);
        Assert.InRange(mask.alpha, 0.5f, 0.6f);
        Host.Run(1.1f);
        // After 2.1 s the mask has faded to alpha 0.1.
        Assert.Equal(0.1f, mask.alpha, 2);
        for (int shown = 0; shown < 4; shown++)
        {
            // The first number shows 3 s after the fade, at 5.1 s, and each later stage comes 2 s
            // after the one before, so Go appears at 11.1 s; only one of the four stage objects is
            // active at a time.
            Host.Run(shown == 0 ? 3 : 2);
            for (int i = 0; i < 4; i++) Assert.Equal(i == shown, r.countdown.index[i].activeSelf);
            Assert.Equal(shown == 3, mask.GetComponent<BoxCollider>().size == Vector3.zero);
        }
        // At 19.9 s the countdown object still exists, and at 20.1 s it and its Go object are
        // destroyed; the bool check asks whether the object is still alive.
        Host.Run(8.8f);
        Assert.True(r.countdown);
        Host.Run(0.2f);
        Assert.False(r.countdown);
        Assert.False(r.countdown.index[3]);
    }

    static string[] Playing()
    {
        return GameObject.FindGameObjectsWithTag("musiceffect").Select(o => o.name).ToArray();
    }

    [Fact]
    public void RaceSoundsFollowSpeedDriftNitroAndTouchesAndAreRemovedWhilePausedOrOver()
    {
        saveData data = Game.Start();
        data.setSoundVolume(0.8f);
        // A loaded level named mainMenu is not a race, so even with drifting set a frame plays
        // nothing.
        Application.loadedLevelName = "mainMenu";
        PowerEngine.isDrifting = true;
        Host.Frame();
        Assert.Empty(Playing());

        Scenes.Race r = Game.Race(1, 1);
        Game.Drive(r, 0.1f);
        // The engine sound's volume is the stored 0.8 times 0.84375, while the tire sound plays at
        // 0.8 itself.
        Assert.Equal(0.8f * 0.84375f, GameObject.Find("Engine_march(Clone)").GetComponent<AudioSource>().volume, 3);
        Assert.Equal(new[] { "Engine_march(Clone)" }, Playing());
        PowerEngine.isDrifting = true;
        Game.Drive(r, 0.1f);
        Assert.Equal(new[] { "Engine_march(Clone)", "tire_brake_concrete(Clone)" }, Playing());
        Assert.Equal(0.8f, GameObject.Find("tire_brake_concrete(Clone)").GetComponent<AudioSource>().volume);
        r.energy.energyStart();
        Game.Drive(r, 0.1f);
        // While the first nitro runs, the list holds the nitro sound and no tire sound; once
        // energy_first is cleared, only the engine is left.
        Assert.Equal(new[] { "Engine_march(Clone)", "speed_Danqi(Clone)" }, Playing());
        r.energy.energy_first = false;
        Game.Drive(r, 0.1f);
        Assert.Equal(new[] { "Engine_march(Clone)" }, Playing());

        r.car.SendMessage("OnCollisionEnter", new Collision(r.opponents[0]));
        Game.Drive(r, 0.1f);
        Assert.Contains("crash_impact(Clone)", Playing());
        r.car.SendMessage("OnCollisionExit", new Collision(r.opponents[0]));
        Game.Drive(r, 0.1f);
        Assert.DoesNotContain("crash_impact(Clone)", Playing());
        r.car.SendMessage("OnCollisionEnter", new Collision(r.rightSide));
        Game.Drive(r, 0.1f);
        Assert.Contains("crash_impact(Clone)", Playing());

        // A time scale of 0 counts as paused: one frame removes every sound, and game over does
        // the same.
        Time.timeScale = 0;
        Host.Frame();
        Assert.Empty(Playing());
        Time.timeScale = 1;
        Game.Drive(r, 0.1f);
        Assert.NotEmpty(Playing());
        r.mode.isGameOver = true;
        Host.Frame();
        Assert.Empty(Playing());
    }
}
