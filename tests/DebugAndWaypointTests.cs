/*
 * Covers the on-screen debug buttons under a scaled screen, the car's wrap at the end of the
 * track, and how a waypoint sets itself up on its first frame.
 */
using UnityEngine;
using Xunit;

public class DebugAndWaypointTests
{
    [Fact]
    public void AClickOnTheRealScreenReachesTheScaledButtonAndTheCarWrapsPastZMinus4932()
    {
        Game.Start();
        // 1600 × 960 is twice the 800 × 480 that Game.Reset sets, so clicks given in real pixels
        // must still reach the scaled buttons.
        Screen.width = 1600;
        Screen.height = 960;
        Scenes.Race r = Game.Race(1, 1, false);
        Host.Click(1500, 650);
        Host.Frame();
        Assert.Equal(300, r.power.Maxspeed);
        Host.Click(1500, 850);
        Host.Frame();
        Assert.Equal(400, r.power.Maxspeed);
        Host.Click(750, 425);
        Host.Frame();
        Assert.Equal(PowerEngine._Maxspeed, r.power.Maxspeed);

        r.car.transform.position = new Vector3(2, 0.5f, -4900);
        Host.Frame();
        Assert.Equal(-4900, r.car.transform.position.z);
        // −4900 lies inside the track, so the car stays there; −4933 is past −4932, so the car is
        // moved to (0, 0, 4994).
        r.car.transform.position = new Vector3(2, 0.5f, -4933);
        Host.Frame();
        Assert.Equal(new Vector3(0, 0, 4994), r.car.transform.position);
    }

    [Fact]
    public void AWaypointHidesItselfAndWithUseTriggerBecomesATriggerOnLayerTwo()
    {
        Game.Reset();
        GameObject trigger = new GameObject("1");
        trigger.AddComponent<Renderer>();
        // Both waypoints hide their renderer, but only the one asking for a trigger gains a
        // trigger collider on layer 2.
        trigger.AddComponent<AIWaypoint>().useTrigger = true;
        GameObject plain = new GameObject("2");
        plain.AddComponent<Renderer>();
        plain.AddComponent<AIWaypoint>();
        Host.Frame();
        Assert.False(trigger.GetComponent<Renderer>().enabled);
        Assert.True(trigger.GetComponent<BoxCollider>().isTrigger);
        Assert.Equal(2, trigger.layer);
        Assert.False(plain.GetComponent<Renderer>().enabled);
        Assert.Null(plain.GetComponent<BoxCollider>());
        Assert.Equal(0, plain.layer);
    }
}
