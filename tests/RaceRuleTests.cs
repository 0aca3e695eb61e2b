/*
 * Race rules are checked by building a race with Game.Race, moving time with Host.Run or
 * Host.Frame, pushing cars over the line with r.Cross, and reading the player's laps and place on
 * r.self and the mode's state on r.mode. Ends and Over check the result once the mode reports game
 * over. A later race in the same test is built fresh on the already started game.
 */
using UnityEngine;
using Xunit;

public class RaceRuleTests
{
    /// <summary>The next frame ends the race, won or lost.</summary>
    static void Ends(Scenes.Race r, bool won)
    {
        Host.Frame();
        Over(r, won);
    }

    /// <summary>The race is over, won or lost.</summary>
    static void Over(Scenes.Race r, bool won)
    {
        Assert.True(r.mode.isGameOver);
        Assert.Equal(won, r.mode.isVictory());
    }

    [Fact]
    public void ALapIsTimedFromTheStartSignalAndThePlaceCountsRunningCarsWithAsManyLaps()
    {
        Game.Start();
        Scenes.Race r = Game.Race(1, 1, false);
        // With false as the third argument the clock still reads 0 after ten seconds and about 1
        // after twelve, so timing starts near the eleven-second mark.
        Host.Run(10);
        Assert.Equal(0, r.self.gameRunTime);
        Host.Run(2);
        Assert.Equal(1, r.self.gameRunTime, 1);
        Assert.Equal(4, r.self.mingCi);

        r.Cross(r.opponents[0]);
        r.Cross(r.opponents[1]);
        // Disabling opponents[1]'s selfAttribute after it crossed drops it from the count, so only
        // opponents[0] is ahead on one lap: place 2, not 3.
        r.opponents[1].GetComponent<selfAttribute>().enabled = false;
        r.Cross(r.car);
        Host.Run(0.5f);
        Assert.Equal(1, r.self.circleCount);
        Assert.Equal(2, r.self.mingCi);
        // Lap one closed at 1 second, the running lap holds the 0.5 seconds since, and together
        // they make the 1.5 total.
        Assert.Equal(1, r.self.circle_maxtime_linshi[0], 1);
        Assert.Equal(0.5f, r.self.circle_maxtime_linshi[1], 1);
        Assert.Equal(1.5f, r.self.gameRunTime, 1);
    }

    [Fact]
    public void ARaceIsWonByRunningAllLapsAtTheTargetRank()
    {
        Game.Start();
        Scenes.Race r = Game.Race(1, 1);
        r.Cross(r.car);
        Host.Frame();
        // One crossing leaves the race running and the second ends it, so this race has two laps.
        Assert.False(r.mode.isGameOver);
        r.Cross(r.car);
        Ends(r, true);

        r = Game.Race(1, 1);
        r.Cross(r.car);
        // opponents[2] finishes both laps before the player's second crossing, so the race is
        // lost.
        r.Cross(r.opponents[2]);
        r.Cross(r.opponents[2]);
        r.Cross(r.car);
        Ends(r, false);
    }

    [Fact]
    public void ATimeLimitRaceIsLostWhenTheTimeRunsOut()
    {
        Game.Start();
        Scenes.Race r = Game.Race(2, 2);
        r.mode.XianShi_ModeTime = 2;
        Host.Run(1);
        r.Cross(r.car);
        Ends(r, true);

        r = Game.Race(2, 2);
        r.mode.XianShi_ModeTime = 2;
        // At 1.8 seconds the race still runs; 0.2 more reach the 2 second limit and end it as a
        // loss.
        Host.Run(1.8f);
        Assert.False(r.mode.isGameOver);
        Host.Run(0.2f);
        Over(r, false);
    }

    [Fact]
    public void EliminationTakesOutTheLastPlaceEachIntervalAndThePlayerWinsAsTheLastCarLeft()
    {
        Game.Start();
        Scenes.Race r = Game.Race(3, 3);
        r.mode.DieOut_ModeTime = 1;
        Host.Run(0.5f);
        // The elimination countdown is the interval minus the run time.
        Assert.Equal(1 - r.self.gameRunTime, r.mode.getDieOut_ModeTime(), 3);
        Host.Run(0.6f);
        Assert.Equal(3, saveData.getInstance().getCarsNum());
        Over(r, false);

        r = Game.Race(3, 3);
        r.mode.DieOut_ModeTime = 1;
        // The early crossing keeps the player ahead: two intervals take the count from 4 to 2
        // without ending the race, and the third leaves the player alone.
        r.Cross(r.car);
        Host.Run(2.1f);
        Assert.False(r.mode.isGameOver);
        Assert.Equal(2, saveData.getInstance().getCarsNum());
        Host.Run(1);
        Over(r, true);
    }

    [Fact]
    public void ADriftRaceAddsEachDriftsDistanceOnceItEnds()
    {
        Game.Start();
        Scenes.Race r = Game.Race(4, 4);
        PowerEngine.isDrifting = true;
        Input.acceleration = new Vector3(-0.4f, 0, 0);
        Game.Drive(r, 3);
        // Three seconds tilted at -0.4 while drifting gives a distance of 62.5.
        Assert.Equal(62.5f, r.mode.getDrift_ModeTime(), 0);
        Assert.Equal(62.5f, PowerEngine.driftdistance, 0);
        Input.acceleration = Vector3.zero;
        // Levelling the tilt ends the drift, and the total then equals driftdistance.
        Game.Drive(r, 0.5f);
        Assert.False(PowerEngine.isDrifting);
        Assert.Equal(PowerEngine.driftdistance, r.mode.getDrift_ModeTime());
        PowerEngine.isDrifting = true;
        Input.acceleration = new Vector3(-0.4f, 0, 0);
        Game.Drive(r, 3);
        PowerEngine.isDrifting = false;
        Game.Drive(r, 0.1f);
        r.Cross(r.car);
        Ends(r, true);
        Assert.True(r.mode.getDrift_ModeTime() > 120);

        r = Game.Race(4, 4);
        // Without a drift, the crossing alone loses this mode.
        r.Cross(r.car);
        Ends(r, false);
    }

    [Fact]
    public void AGuardRaceEndsAsSoonAsThePlaceIsLost()
    {
        Game.Start();
        Scenes.Race r = Game.Race(5, 5);
        Assert.Equal(1, r.self.mingCi);
        r.Cross(r.car);
        Ends(r, true);

        saveData.getInstance().setAICarValue(1);
        // run_circle 2 asks for two laps, yet opponents[0] crossing first ends the race after the
        // player's first lap.
        r = Game.Race(5, 1);
        r.self.run_circle = 2;
        r.Cross(r.opponents[0]);
        r.Cross(r.car);
        Ends(r, false);
        Assert.Equal(1, r.self.circleCount);
    }
}
