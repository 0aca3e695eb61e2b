/*
 * Checks the player's car through the Game helpers: each case starts a fresh engine and race, then
 * calls Game.Drive, which feeds a wheel rpm on every step. It then reads wheel torques, speed, the
 * car's transform and the shared static flags on PowerEngine and GlobalVariate. Game.Start must
 * run before Game.Race, because Race takes the saveData instance that the Cover scene made. The
 * static flags outlive each case, so every case relies on Game.Reset to clear them.
 */
using UnityEngine;
using Xunit;

public class CarTests
{
    [Fact]
    public void NothingMovesBeforeTheStartSignalThenTheFrontWheelsDriveAndSpeedComesFromTheirRpm()
    {
        Game.Start();
        Scenes.Race r = Game.Race(1, 1, false);
        Vector3 start = r.car.transform.position;
        // go is false, so only one step has run; 10.5 s more is still before the start signal, so
        // the car has no torque, no speed and no movement.
        Game.Drive(r, 10.5f);
        Assert.Equal(0, r.wheels[0].motorTorque);
        Assert.Equal(0, r.power.currentspeed);
        Assert.Equal(start, r.car.transform.position);
        Game.Drive(r, 1);
        Assert.Equal(new float[] { 600, 600, 0, 0 }, System.Array.ConvertAll(r.wheels, w => w.motorTorque));
        // The car reaches 75 at 500 rpm and 150 at 1000 rpm, so twice the rpm gives twice the
        // speed; at 2000 rpm the speed stops at the top speed of 200.
        Assert.Equal(75, r.power.currentspeed);
        Assert.True(r.car.transform.position.z > start.z);
        Game.Drive(r, 0.1f, 1000);
        Assert.Equal(150, r.power.currentspeed);
        Assert.Equal(161.25f, r.wheels[0].motorTorque, 2);
        Game.Drive(r, 0.1f, 2000);
        Assert.Equal(200, r.power.currentspeed);
        Assert.Equal(0, r.wheels[0].motorTorque); // at top speed the engine is cut and drag slows the car
        Assert.Equal(0.5f, r.car.GetComponent<Rigidbody>().drag);

        // Game over is set directly on the mode object; ten steps later each front wheel's brake
        // torque has grown by 5000.
        r.mode.isGameOver = true;
        float brake = r.wheels[0].brakeTorque;
        Host.Run(10 * Host.Step);
        Assert.Equal(brake + 5000, r.wheels[0].brakeTorque);
    }

    [Fact]
    public void TiltSteersOutsideItsDeadZoneAndThrottleNeedsTheRoadUnderTheCar()
    {
        Game.Start();
        Scenes.Race r = Game.Race(1, 1);
        Input.acceleration = new Vector3(0.03f, 0, 0);
        Game.Drive(r, 0.5f);
        // A sideways tilt of 0.03 lies inside the dead zone, so neither the steering input nor the
        // wheel angle moves.
        Assert.Equal(0, r.power._ishorizontal);
        Assert.Equal(0, r.wheels[0].steerAngle);
        Input.acceleration = new Vector3(0.3f, 0, 0);
        Game.Drive(r, 0.1f);
        Assert.Equal(0.45f, r.power._ishorizontal, 3);
        // Worked: Lerp(6, 3, 75/200) = 6 − 3 × 0.375 = 4.875 at a speed of 75 out of 200; times
        // the 0.45 input this gives about 2.194, so the steering angle narrows as speed rises.
        Assert.Equal(Mathf.Lerp(6, 3, 75 / 200f) * 0.45f, r.wheels[0].steerAngle, 3);

        // With the road hidden, one step at 1000 rpm records the torque; the next 0.1 s must leave
        // that torque unchanged and clear PowerEngine._CanRun, and showing the road again restores
        // 161.25.
        r.road.SetActive(false);
        Game.Drive(r, Host.Step, 1000);
        float torque = r.wheels[0].motorTorque;
        Game.Drive(r, 0.1f, 1000);
        Assert.False(PowerEngine._CanRun);
        Assert.Equal(torque, r.wheels[0].motorTorque);
        r.road.SetActive(true);
        Game.Drive(r, 0.1f, 1000);
        Assert.Equal(161.25f, r.wheels[0].motorTorque, 2);
    }

    [Fact]
    public void NearASideTheCarTurnsAndBrakesAwayFromItButNotWhileDrifting()
    {
        Game.Start();
        Scenes.Race r = Game.Race(1, 1);
        // x = 4.5 and −4.5 put the car near the right and left sides; rpm 0 keeps it from driving
        // off.
        r.car.transform.position = new Vector3(4.5f, 0.5f, 0);
        Game.Drive(r, 3 * Host.Step, 0);
        Assert.Equal(1000, r.wheels[0].brakeTorque);
        // 359 is one degree turned away from the right side, toward the middle, and 1 is the same
        // turn away from the left side; the brake torque is 1000 on the right and 1500 on the
        // left.
        Assert.Equal(359, r.car.transform.localEulerAngles.y, 2);
        r.car.transform.position = new Vector3(-4.5f, 0.5f, 0);
        Game.Drive(r, 3 * Host.Step, 0);
        Assert.Equal(1500, r.wheels[0].brakeTorque);
        Assert.Equal(1, r.car.transform.localEulerAngles.y, 2);

        Input.acceleration = new Vector3(-0.4f, 0, 0);
        PowerEngine.isDrifting = true;
        Game.Drive(r, 3 * Host.Step);
        Assert.Equal(0, r.wheels[0].brakeTorque);
    }

    [Fact]
    public void TouchesSetTheirFlagsUntilLeftAndASideTouchEndsTheDrift()
    {
        Game.Start();
        Scenes.Race r = Game.Race(1, 1);
        Game.Drive(r, 1);
        PowerEngine.isDrifting = true;
        r.car.SendMessage("OnCollisionEnter", new Collision(r.leftSide));
        Assert.False(PowerEngine.isDrifting);
        Assert.True(GlobalVariate.iscollider);
        Assert.Equal(0, r.power._tt);
        r.car.SendMessage("OnCollisionExit", new Collision(r.leftSide));
        Assert.False(GlobalVariate.iscollider);

        r.car.SendMessage("OnCollisionEnter", new Collision(r.opponents[0]));
        Assert.True(GlobalVariate.iscollider_car);
        // Touching an opponent doubles its mass from 6000 to 12000, and leaving it restores 6000.
        Assert.Equal(12000, r.opponents[0].rigidbody.mass);
        r.car.SendMessage("OnCollisionExit", new Collision(r.opponents[0]));
        Assert.False(GlobalVariate.iscollider_car);
        Assert.Equal(6000, r.opponents[0].rigidbody.mass);
    }

    [Fact]
    public void EachDriftIsMeasuredFromWhereItBeganWhicheverWayTheLastOneEnded()
    {
        Game.Start();
        Scenes.Race r = Game.Race(1, 1);
        Input.acceleration = new Vector3(-0.4f, 0, 0);
        PowerEngine.isDrifting = true;
        Game.Drive(r, 2);
        // Two seconds of drift give 40 to 42 metres; the later 1 s drift reads 19 to 21, so the
        // count restarted after the side touch ended the first drift.
        Assert.InRange(PowerEngine.driftdistance, 40, 42);
        r.car.SendMessage("OnCollisionEnter", new Collision(r.leftSide));
        r.car.SendMessage("OnCollisionExit", new Collision(r.leftSide));
        Game.Drive(r, 0.1f);
        PowerEngine.isDrifting = true;
        Game.Drive(r, 1);
        Assert.InRange(PowerEngine.driftdistance, 19, 21);
    }
}
