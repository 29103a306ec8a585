using System.Collections.Generic;
using Xunit;

public class MotorFSMTests
{
    [Fact]
    public void RaceRunThroughStatesFiresLeaveThenEnter()
    {
        var fsm = new MotorFSM();
        var log = new List<string>();
        fsm.OnStandLeave += o => log.Add("-Stand:" + fsm.currentState());
        fsm.OnDriveEnter += o => log.Add("+Drive:" + fsm.lastState());
        fsm.OnDriveLeave += o => log.Add("-Drive");
        fsm.OnDriveHighSpeedEnter += o => log.Add("+High");
        fsm.OnDriveHighSpeedLeave += o => log.Add("-High");
        fsm.OnTurnLeftEnter += o => log.Add("+Left");
        fsm.OnTurnLeftLeave += o => log.Add("-Left");
        fsm.OnCrashEnter += o => log.Add("+Crash:" + fsm.lastState());
        fsm.OnCrashLeave += o => log.Add("-Crash");
        fsm.OnStandEnter += o => log.Add("+Stand");

        fsm.processEvent(MotorFSM.Event.START_DRIVE);
        fsm.processEvent(MotorFSM.Event.ARRIVE_HIGH_SPEED);
        fsm.processEvent(MotorFSM.Event.TURNLEFT);
        Assert.Equal(MotorFSM.State.TurnLeft, fsm.currentState());
        Assert.Equal(MotorFSM.State.Drive_HighSpeed, fsm.lastState());
        fsm.processEvent(MotorFSM.Event.CRASH);

        fsm.processEvent(MotorFSM.Event.MANUAL_RESET);
        Assert.Equal(MotorFSM.State.Crash, fsm.currentState());
        Assert.Equal(MotorFSM.State.TurnLeft, fsm.lastState());

        fsm.processEvent(MotorFSM.Event.AUTO_RESET);
        Assert.Equal(MotorFSM.State.Stand, fsm.currentState());
        Assert.Equal(MotorFSM.State.Crash, fsm.lastState());
        Assert.Equal(new[] { "-Stand:Stand", "+Drive:Stand", "-Drive", "+High", "-High", "+Left", "-Left", "+Crash:TurnLeft", "-Crash", "+Stand" }, log);
    }
}
