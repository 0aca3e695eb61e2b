/*
 * Checks a race's nitro gauge: single and double boosts, the bought items that size the gauge,
 * pickups, drift metres, the boost strip and the bonus for a run without touches. It reads the
 * energy value, the top speed, the camera field of view and the particle renderers.
 */
using UnityEngine;
using Xunit;

public class NitroTests
{
    [Fact]
    public void NitroStartsAtItsShareOfTheGaugeAndASingleBoostRaisesTheCapUntilItsEnergyRunsOut()
    {
        saveData data = Game.Start();
        Scenes.Race r = Game.Race(1, 1);
        Assert.Equal(20, r.energy.energy_Value);
        // A single boost raises the top speed from 200 to 220 and the field of view from 70 to 72.
        // It drains about 4 energy a second, so 20 falls to 16 after 1 s and reaches 0, ending the
        // boost, about 4 s later.
        r.energy.energyStart();
        Game.Drive(r, 1);
        Assert.True(r.energy.energy_first);
        Assert.Equal(220, r.power.Maxspeed);
        Assert.Equal(16, r.energy.energy_Value, 1);
        Assert.Equal(72, SmoothFollow.camerafeild);
        Assert.All(r.energy.blueParticleSystem, p => Assert.True(p.renderer.enabled));
        Game.Drive(r, 4.1f);
        Assert.False(r.energy.energy_first);
        Assert.Equal(0, r.energy.energy_Value);
        Assert.Equal(200, r.power.Maxspeed);
        Assert.All(r.energy.blueParticleSystem, p => Assert.False(p.renderer.enabled));

        data.setIsBuyEnergy(true);
        data.setIsBuyTwoEnergy(true);
        // With both items bought, the gauge holds 200 and starts full; building the race uses up
        // both items and clears their flags.
        r = Game.Race(1, 1, false);
        Assert.Equal(new float[] { 200, 200 }, new[] { r.energy.energyNum, r.energy.energy_Value });
        Assert.False(data.getIsBuyEnergy() || data.getIsBuyTwoEnergy());
    }

    [Fact]
    public void TheDoubleBoostStartsOnlyInsideItsWindowAndADriftCancelsIt()
    {
        saveData data = Game.Start();
        data.setIsBuyEnergy(true);
        Scenes.Race r = Game.Race(1, 1);
        r.energy.energyStart();
        Game.Drive(r, 1);
        // Because of the extra press 1 s into the boost, the press at 3 s does not start the
        // double boost; in the next race a press at 3 s with no early press does start it.
        r.energy.energyStart();
        Game.Drive(r, 2);
        r.energy.energyStart();
        Assert.False(r.energy.energy_second);
        Assert.True(r.energy.energy_first);

        data.setIsBuyEnergy(true);
        r = Game.Race(1, 1);
        r.energy.energyStart();
        Game.Drive(r, 3);
        Assert.Equal(255, GameObject.Find("Label-DoubleN2O").GetComponent<UILabel>().alpha);
        r.energy.energyStart();
        Game.Drive(r, 0.1f);
        Assert.True(r.energy.energy_second);
        Assert.False(r.energy.energy_first);
        // The double boost sets a top speed of 225 and a field of view of 75, and ends the single
        // boost.
        Assert.Equal(225, r.power.Maxspeed);
        Assert.Equal(75, SmoothFollow.camerafeild);
        PowerEngine.isDrifting = true;
        Game.Drive(r, 0.1f);
        Assert.False(r.energy.energy_second);
    }

    [Fact]
    public void PickupsAndDriftMetresFillTheGaugeUpToItsSizeAndABoostStripLastsFiveSeconds()
    {
        Game.Start();
        Scenes.Race r = Game.Race(1, 1);
        // A yellow pickup adds 70, from 20 to 90, and is removed; a blue one would pass 100 but
        // stops there.
        r.Touch("energy_Yellow");
        Assert.Equal(90, r.energy.energy_Value);
        Assert.Null(GameObject.Find("energy_Yellow"));
        r.Touch("energy_Blue");
        Assert.Equal(100, r.energy.energy_Value);

        r.energy.energy_Value = 20;
        PowerEngine.isDrifting = true;
        Input.acceleration = new Vector3(-0.4f, 0, 0);
        Game.Drive(r, 2);
        // Drifting adds 0.25 energy per metre; the range allows for up to 2 drift metres not yet
        // added.
        Assert.InRange(r.energy.energy_Value, 20 + 0.25f * (PowerEngine.driftdistance - 2), 20 + 0.25f * PowerEngine.driftdistance);
        Input.acceleration = Vector3.zero;
        Game.Drive(r, 0.5f);

        // The boost strip lifts the top speed to 220 for 5 s: it is still on at 4.8 s and off at
        // 5.2 s.
        r.Touch("jiasudai");
        Game.Drive(r, 4.8f);
        Assert.True(r.energy.eneygyExtraStart);
        Assert.Equal(220, r.power.Maxspeed);
        Game.Drive(r, 0.4f);
        Assert.False(r.energy.eneygyExtraStart);
        Assert.Equal(200, r.power.Maxspeed);
    }

    [Fact]
    public void ACleanRunOfItsTimeAddsTheBonusAndATouchStartsTheTimeAgain()
    {
        Game.Start();
        Scenes.Race r = Game.Race(1, 1);
        // Ten seconds without a touch add 10 energy: the gauge is still 20 at 9.5 s and 30 by 10.5
        // s.
        Game.Drive(r, 9.5f);
        Assert.Equal(20, r.energy.energy_Value);
        Game.Drive(r, 1);
        Assert.Equal(30, r.energy.energy_Value);

        r = Game.Race(1, 1);
        Game.Drive(r, 5);
        // A side touch at 5 s restarts the clock: at 11 s there is still no bonus, and it comes by
        // 16 s, 11 s after the touch.
        r.car.SendMessage("OnCollisionEnter", new Collision(r.rightSide));
        r.car.SendMessage("OnCollisionExit", new Collision(r.rightSide));
        Game.Drive(r, 6);
        Assert.Equal(20, r.energy.energy_Value);
        Game.Drive(r, 5);
        Assert.Equal(30, r.energy.energy_Value);
    }
}
