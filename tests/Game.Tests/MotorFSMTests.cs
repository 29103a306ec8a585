/*
 * Checks MotorFSM's transitions and its leave and enter events. The first test drives one sequence
 * of states and logs each handler. The log shows that a leave handler runs while currentState is
 * still the old state, and an enter handler runs once lastState holds the state just left. The
 * rule test parses a table of accepted events per state and tries every event on a fresh machine
 * set to each state.
 */
using System.Linq;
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
        fsm.OnHurtEnter += o => log.Add("+Hurt");
        fsm.OnHurtLeave += o => log.Add("-Hurt");
        fsm.OnAttackLeave += o => log.Add("-Attack");

        // Stand goes to Drive, then Drive_HighSpeed, then TurnLeft, followed by CRASH from
        // TurnLeft.
        fsm.processEvent(MotorFSM.Event.START_DRIVE);
        fsm.processEvent(MotorFSM.Event.ARRIVE_HIGH_SPEED);
        fsm.processEvent(MotorFSM.Event.TURNLEFT);
        Assert.Equal(MotorFSM.State.TurnLeft, fsm.currentState());
        Assert.Equal(MotorFSM.State.Drive_HighSpeed, fsm.lastState());
        fsm.processEvent(MotorFSM.Event.CRASH);

        // Crash ignores MANUAL_RESET: both state and lastState stay as they were.
        fsm.processEvent(MotorFSM.Event.MANUAL_RESET);
        Assert.Equal(MotorFSM.State.Crash, fsm.currentState());
        Assert.Equal(MotorFSM.State.TurnLeft, fsm.lastState());

        // AUTO_RESET returns to Stand; a drive, a hurt and its end then bring the machine back to
        // Drive.
        fsm.processEvent(MotorFSM.Event.AUTO_RESET);
        Assert.Equal(MotorFSM.State.Stand, fsm.currentState());
        Assert.Equal(MotorFSM.State.Crash, fsm.lastState());
        fsm.processEvent(MotorFSM.Event.START_DRIVE);
        fsm.processEvent(MotorFSM.Event.HURT);
        fsm.processEvent(MotorFSM.Event.END_HURT);
        // Every transition logs its leave before its enter, and entering Drive after END_HURT sees
        // lastState Hurt.
        Assert.Equal(new[] { "-Stand:Stand", "+Drive:Stand", "-Drive", "+High", "-High", "+Left", "-Left", "+Crash:TurnLeft", "-Crash", "+Stand",
            "-Stand:Stand", "+Drive:Stand", "-Drive", "+Hurt", "-Hurt", "+Drive:Hurt" }, log);
    }
}

public class MotorFSMRuleTests
{
    // Each state's accepted events and where they lead; every other event leaves the state as it is.
    static readonly string[] Accepted =
    {
        "Attack: HURT=Hurt CRASH=Crash MANUAL_RESET=Stand END_ATTACK=Drive",
        "Crash: WEEDOUT=Weedout AUTO_RESET=Stand",
        "Drive: TURNLEFT=TurnLeft TURNRIGHT=TurnRight ARRIVE_HIGH_SPEED=Drive_HighSpeed HURT=Hurt ATTACK=Attack START_FLY=Fly CRASH=Crash MANUAL_RESET=Stand STOP=Stand",
        "Drive_HighSpeed: TURNLEFT=TurnLeft TURNRIGHT=TurnRight START_FLY=Fly HURT=Hurt CRASH=Crash MANUAL_RESET=Stand ATTACK=Attack SPEED_DOWN=Drive",
        "Fly: END_FLY=Drive MANUAL_RESET=Stand",
        "Hurt: END_HURT=Drive CRASH=Crash MANUAL_RESET=Stand",
        "Stand: START_DRIVE=Drive",
        "Weedout:",
        "TurnLeft: HURT=Hurt ATTACK=Attack CRASH=Crash MANUAL_RESET=Stand SPEED_DOWN=Drive STOP=Stand ARRIVE_HIGH_SPEED=Drive_HighSpeed TURNRIGHT=TurnRight",
        "TurnRight: HURT=Hurt ATTACK=Attack CRASH=Crash MANUAL_RESET=Stand SPEED_DOWN=Drive STOP=Stand ARRIVE_HIGH_SPEED=Drive_HighSpeed TURNLEFT=TurnLeft",
    };

    [Fact]
    public void EachStateTakesOnlyItsEvents()
    {
        foreach (string line in Accepted)
        {
            // Splitting on ':' gives the state name and its moves; Weedout's empty part yields no
            // moves, so every event must leave it in place.
            string[] parts = line.Split(':');
            var state = System.Enum.Parse<MotorFSM.State>(parts[0]);
            // Each move is EVENT=State, keyed by the event name exactly as Enum.ToString gives it.
            var moves = parts[1].Split(' ', System.StringSplitOptions.RemoveEmptyEntries).ToDictionary(m => m.Split('=')[0], m => m.Split('=')[1]);
            foreach (MotorFSM.Event e in System.Enum.GetValues(typeof(MotorFSM.Event)))
            {
                // A new machine for each event keeps one transition from affecting the next.
                var fsm = new MotorFSM();
                fsm.SetCurrentState(state);
                fsm.processEvent(e);
                // An event that is not listed must leave the state unchanged.
                string expected = moves.TryGetValue(e.ToString(), out string to) ? to : parts[0];
                Assert.True(expected == fsm.currentState().ToString(), state + " + " + e + " gave " + fsm.currentState());
            }
        }
    }
}
