/*
 * Tracks which of ten states the machine is in and moves between them when callers report events,
 * notifying subscribers at each step. It starts in Stand, and callers feed events to processEvent.
 * processEvent looks up the current state, picks a target for the few events that state accepts,
 * and ignores the rest. Each accepted transition raises the old state's Leave event, records the
 * old state in _lastState, switches _currentState, then raises the new state's Enter event,
 * passing the caller's object through unchanged. SetCurrentState and the back-state pair read or
 * write fields directly and raise no events.
 */
using System;
using UnityEngine;

public class MotorFSM
{
    /// <summary>
    /// The ten states processEvent switches on. Attack is the first member, so it is also the value
    /// an unassigned State field holds, which is what _backState reads as until setBackState is
    /// called.
    /// </summary>
    public enum State
    {
        Attack,
        Crash,
        Drive,
        Drive_HighSpeed,
        Fly,
        Hurt,
        Stand,
        Weedout,
        TurnLeft,
        TurnRight
    }

    /// <summary>
    /// Inputs to processEvent. An event only has an effect when the current state has a branch for
    /// it. START_DRIVE is handled only in Stand, WEEDOUT and AUTO_RESET only in Crash, and
    /// END_ATTACK, END_FLY and END_HURT only in Attack, Fly and Hurt respectively.
    /// </summary>
    public enum Event
    {
        ARRIVE_HIGH_SPEED,
        ATTACK,
        AUTO_RESET,
        CRASH,
        END_ATTACK,
        END_FLY,
        END_HURT,
        HURT,
        MANUAL_RESET,
        SPEED_DOWN,
        START_DRIVE,
        START_FLY,
        STOP,
        WEEDOUT,
        TURNLEFT,
        TURNRIGHT
    }
    /// <summary>
    /// The state processEvent dispatches on; it is changed by processEvent transitions and by
    /// SetCurrentState.
    /// </summary>
    private MotorFSM.State _currentState;
    /// <summary>
    /// The state held just before the most recent processEvent transition. Only processEvent writes
    /// it, so after SetCurrentState it still names whatever state preceded the last event-driven
    /// move.
    /// </summary>
    private MotorFSM.State _lastState;
    /// <summary>
    /// A state stored on request through setBackState and returned by getBackState; processEvent
    /// neither reads nor writes it, so it never changes on its own.
    /// </summary>
    private MotorFSM.State _backState;

    /// <summary>
    /// Starts in Stand, which accepts only START_DRIVE, and sets _lastState to Stand as well so
    /// lastState() has a defined value before any event. No Enter event fires here, since no
    /// handler can be attached before construction finishes.
    /// </summary>
    public MotorFSM()
    {
        this._currentState = MotorFSM.State.Stand;
        this._lastState = this._currentState;

    }

    /// <summary>
    /// Every callback type here has the same shape: it receives the object the caller passed to
    /// processEvent, which is null when the caller omitted it. Weedout has an Enter type but no
    /// Leave type, matching the fact that processEvent never moves out of Weedout.
    /// </summary>
    public delegate void _OnAttackEnter(UnityEngine.Object obj);

    public delegate void _OnAttackLeave(UnityEngine.Object obj);

    public delegate void _OnCrashEnter(UnityEngine.Object obj);

    public delegate void _OnCrashLeave(UnityEngine.Object obj);

    public delegate void _OnDriveEnter(UnityEngine.Object obj);

    public delegate void _OnDriveHighSpeedEnter(UnityEngine.Object obj);

    public delegate void _OnDriveHighSpeedLeave(UnityEngine.Object obj);

    public delegate void _OnDriveLeave(UnityEngine.Object obj);

    public delegate void _OnFlyEnter(UnityEngine.Object obj);

    public delegate void _OnFlyLeave(UnityEngine.Object obj);

    public delegate void _OnHurtEnter(UnityEngine.Object obj);

    public delegate void _OnHurtLeave(UnityEngine.Object obj);

    public delegate void _OnStandEnter(UnityEngine.Object obj);

    public delegate void _OnStandLeave(UnityEngine.Object obj);

    public delegate void _OnWeedoutEnter(UnityEngine.Object obj);

    public delegate void _OnTurnLeftEnter(UnityEngine.Object obj);

    public delegate void _OnTurnLeftLeave(UnityEngine.Object obj);

    public delegate void _OnTurnRightEnter(UnityEngine.Object obj);

    public delegate void _OnTurnRightLeave(UnityEngine.Object obj);

    /// <summary>
    /// Enter/Leave events for each state, raised synchronously by processEvent. A Leave handler
    /// runs while currentState() still reports the old state. An Enter handler runs after
    /// currentState() and lastState() already report the new and old states. Events with no
    /// subscribers are skipped by a null check.
    /// </summary>
    public event MotorFSM._OnAttackEnter OnAttackEnter;

    public event MotorFSM._OnAttackLeave OnAttackLeave;

    public event MotorFSM._OnCrashEnter OnCrashEnter;

    public event MotorFSM._OnCrashLeave OnCrashLeave;

    public event MotorFSM._OnDriveEnter OnDriveEnter;

    public event MotorFSM._OnDriveHighSpeedEnter OnDriveHighSpeedEnter;

    public event MotorFSM._OnDriveHighSpeedLeave OnDriveHighSpeedLeave;

    public event MotorFSM._OnDriveLeave OnDriveLeave;

    public event MotorFSM._OnFlyEnter OnFlyEnter;

    public event MotorFSM._OnFlyLeave OnFlyLeave;

    public event MotorFSM._OnHurtEnter OnHurtEnter;

    public event MotorFSM._OnHurtLeave OnHurtLeave;

    public event MotorFSM._OnStandEnter OnStandEnter;

    public event MotorFSM._OnStandLeave OnStandLeave;

    /// <summary>
    /// Weedout only gets this Enter event, raised on the Crash-to-Weedout move driven by WEEDOUT.
    /// </summary>
    public event MotorFSM._OnWeedoutEnter OnWeedoutEnter;

    public event MotorFSM._OnTurnLeftEnter OnTurnLeftEnter;


    public event MotorFSM._OnTurnLeftLeave OnTurnLeftLeave;

    public event MotorFSM._OnTurnRightEnter OnTurnRightEnter;


    public event MotorFSM._OnTurnRightLeave OnTurnRightLeave;

    /// <summary>
    /// 返回状态的名称
    /// </summary>
    public string stateName(MotorFSM.State state)
    {
        // Maps each declared member to its identifier text. A value outside the ten members can
        // only arrive by casting an integer to State, and it falls to the default branch.
        switch (state)
        {
            case MotorFSM.State.Attack:
                return "Attack";
            case MotorFSM.State.Crash:
                return "Crash";
            case MotorFSM.State.Drive:
                return "Drive";
            case MotorFSM.State.Drive_HighSpeed:
                return "Drive_HighSpeed";
            case MotorFSM.State.Fly:
                return "Fly";
            case MotorFSM.State.Hurt:
                return "Hurt";
            case MotorFSM.State.Stand:
                return "Stand";
            case MotorFSM.State.Weedout:
                return "Weedout";
            case MotorFSM.State.TurnLeft:
                return "TurnLeft";
            case MotorFSM.State.TurnRight:
                return "TurnRight";
            // Example: stateName((MotorFSM.State)42) returns "Unknown".
            default:
                return "Unknown";
        }
    }

    /// <summary>
    /// 返回状态机当前状态
    /// </summary>
    public MotorFSM.State currentState()
    {
        // Reflects both processEvent transitions and direct SetCurrentState writes.
        return this._currentState;
    }
    /// <summary>
    /// 设置当前状态
    /// </summary>
    public void SetCurrentState(State state)
    {
        // Writes the state directly: no Leave or Enter event fires and _lastState is left
        // unchanged. For example, after SetCurrentState(State.Fly) while in Drive, lastState()
        // still returns what it held before, and the next processEvent call dispatches from Fly.
        // This is also the only way out of Weedout, which processEvent treats as a dead end.
        _currentState = state;
    }
    /// <summary>
    /// 返回最近的状态
    /// </summary>
    public MotorFSM.State lastState()
    {
        // Example: from Stand, START_DRIVE moves to Drive with lastState Stand; TURNLEFT then
        // moves to TurnLeft with lastState Drive. Ignored events leave it untouched.
        return this._lastState;
    }
    /// <summary>
    /// 返回保存回退状态
    /// </summary>
    public MotorFSM.State getBackState()
    {
        // Returns Attack until setBackState has been called, because the field starts at the
        // enum's zero value.
        return this._backState;
    }

    /// <summary>
    /// Stores stat and returns the same value, so the call can be used inline. The stored value
    /// persists until the next setBackState call, as no other member writes it.
    /// </summary>
    public MotorFSM.State setBackState(MotorFSM.State stat)
    {
        this._backState = stat;
        return stat;
    }

    /// <summary>
    /// 根据传入的事件执行相关的状态转换
    /// </summary>
    public void processEvent(MotorFSM.Event events, UnityEngine.Object obj = null)
    {
        // Dispatches first on the current state, then tests the event against that state's
        // accepted events in order. The first match performs one transition and returns. An event
        // with no matching branch returns with no state change and no callbacks. The
        // leave-record-switch-enter order matters to handlers: an Enter handler that calls
        // processEvent again starts from the new state. A nested call from a Leave handler instead
        // has its target replaced when the outer call goes on to assign its own.
        switch (this._currentState)
        {
            // Attack leaves on HURT to Hurt, CRASH to Crash, MANUAL_RESET to Stand, or END_ATTACK
            // back to Drive. Other events, including TURNLEFT, TURNRIGHT and STOP, are ignored
            // while attacking.
            case MotorFSM.State.Attack:
                if (events == MotorFSM.Event.HURT)
                {
                    if (this.OnAttackLeave != null)
                    {
                        this.OnAttackLeave(obj);
                    }
                    // Recording the outgoing state before overwriting _currentState is what lets
                    // lastState() report Attack once the Hurt Enter handler runs.
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Hurt;
                    if (this.OnHurtEnter != null)
                    {
                        this.OnHurtEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.CRASH)
                {
                    if (this.OnAttackLeave != null)
                    {
                        this.OnAttackLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Crash;
                    if (this.OnCrashEnter != null)
                    {
                        this.OnCrashEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.MANUAL_RESET)
                {
                    if (this.OnAttackLeave != null)
                    {
                        this.OnAttackLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Stand;
                    if (this.OnStandEnter != null)
                    {
                        this.OnStandEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.END_ATTACK)
                {
                    if (this.OnAttackLeave != null)
                    {
                        this.OnAttackLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Drive;
                    if (this.OnDriveEnter != null)
                    {
                        this.OnDriveEnter(obj);
                    }
                    return;
                }
                // Any other event leaves the machine in Attack without raising callbacks.
                return;
            // Crash accepts only WEEDOUT and AUTO_RESET. MANUAL_RESET, which resets seven of the
            // ten states, is not handled here, so AUTO_RESET is the only route from Crash back to
            // Stand.
            case MotorFSM.State.Crash:
                // WEEDOUT leads to Weedout, from which processEvent never leaves.
                if (events == MotorFSM.Event.WEEDOUT)
                {
                    if (this.OnCrashLeave != null)
                    {
                        this.OnCrashLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Weedout;
                    if (this.OnWeedoutEnter != null)
                    {
                        this.OnWeedoutEnter(obj);
                    }
                    return;
                }
                // AUTO_RESET raises OnCrashLeave, then OnStandEnter, leaving lastState at Crash.
                if (events == MotorFSM.Event.AUTO_RESET)
                {
                    if (this.OnCrashLeave != null)
                    {
                        this.OnCrashLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Stand;
                    if (this.OnStandEnter != null)
                    {
                        this.OnStandEnter(obj);
                    }
                    return;
                }
                return;
            // Drive accepts nine events, more than any other state. SPEED_DOWN is ignored here,
            // and START_DRIVE is only meaningful in Stand.
            case MotorFSM.State.Drive:
                if (events == MotorFSM.Event.TURNLEFT)
                {
                    if (this.OnDriveLeave != null)
                    {
                        this.OnDriveLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.TurnLeft;
                    if (this.OnTurnLeftEnter != null)
                    {
                        this.OnTurnLeftEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.TURNRIGHT)
                {
                    if (this.OnDriveLeave != null)
                    {
                        this.OnDriveLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.TurnRight;
                    if (this.OnTurnRightEnter != null)
                    {
                        this.OnTurnRightEnter(obj);
                    }
                    return;
                }
                // ARRIVE_HIGH_SPEED moves to Drive_HighSpeed, which a later SPEED_DOWN undoes.
                if (events == MotorFSM.Event.ARRIVE_HIGH_SPEED)
                {
                    if (this.OnDriveLeave != null)
                    {
                        this.OnDriveLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Drive_HighSpeed;
                    if (this.OnDriveHighSpeedEnter != null)
                    {
                        this.OnDriveHighSpeedEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.HURT)
                {
                    if (this.OnDriveLeave != null)
                    {
                        this.OnDriveLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Hurt;
                    if (this.OnHurtEnter != null)
                    {
                        this.OnHurtEnter(obj);
                    }
                    return;
                }
                // ATTACK is accepted from Drive, Drive_HighSpeed and both turn states. END_ATTACK
                // later returns to Drive whichever of these it came from.
                if (events == MotorFSM.Event.ATTACK)
                {
                    if (this.OnDriveLeave != null)
                    {
                        this.OnDriveLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Attack;
                    if (this.OnAttackEnter != null)
                    {
                        this.OnAttackEnter(obj);
                    }
                    return;
                }
                // START_FLY is accepted only from Drive and Drive_HighSpeed; both turn states and
                // Attack ignore it.
                if (events == MotorFSM.Event.START_FLY)
                {
                    if (this.OnDriveLeave != null)
                    {
                        this.OnDriveLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Fly;
                    if (this.OnFlyEnter != null)
                    {
                        this.OnFlyEnter(obj);
                    }
                    return;
                }
                // CRASH is taken in Attack, Drive, Drive_HighSpeed, Hurt and both turn states, but
                // not in Fly, Stand, Crash or Weedout.
                if (events == MotorFSM.Event.CRASH)
                {
                    if (this.OnDriveLeave != null)
                    {
                        this.OnDriveLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Crash;
                    if (this.OnCrashEnter != null)
                    {
                        this.OnCrashEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.MANUAL_RESET)
                {
                    if (this.OnDriveLeave != null)
                    {
                        this.OnDriveLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Stand;
                    if (this.OnStandEnter != null)
                    {
                        this.OnStandEnter(obj);
                    }
                    return;
                }
                // STOP and MANUAL_RESET reach the same Stand target with the same callbacks. They
                // differ only in which other states accept them: STOP is also taken by the two
                // turn states, but not by Attack, Fly, Hurt or Drive_HighSpeed.
                if (events == MotorFSM.Event.STOP)
                {
                    if (this.OnDriveLeave != null)
                    {
                        this.OnDriveLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Stand;
                    if (this.OnStandEnter != null)
                    {
                        this.OnStandEnter(obj);
                    }
                    return;
                }
                return;
            // Drive_HighSpeed matches Drive's exits except that STOP and ARRIVE_HIGH_SPEED are
            // ignored here and SPEED_DOWN is accepted, returning to Drive. Reaching Stand from
            // here takes MANUAL_RESET, or SPEED_DOWN followed by STOP.
            case MotorFSM.State.Drive_HighSpeed:
                // Turning from high speed enters the same TurnLeft state as turning from Drive.
                // Only lastState() tells the two apart, since SPEED_DOWN out of a turn lands in
                // Drive either way.
                if (events == MotorFSM.Event.TURNLEFT)
                {
                    if (this.OnDriveHighSpeedLeave != null)
                    {
                        this.OnDriveHighSpeedLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.TurnLeft;
                    if (this.OnTurnLeftEnter != null)
                    {
                        this.OnTurnLeftEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.TURNRIGHT)
                {
                    if (this.OnDriveHighSpeedLeave != null)
                    {
                        this.OnDriveHighSpeedLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.TurnRight;
                    if (this.OnTurnRightEnter != null)
                    {
                        this.OnTurnRightEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.START_FLY)
                {
                    if (this.OnDriveHighSpeedLeave != null)
                    {
                        this.OnDriveHighSpeedLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Fly;
                    if (this.OnFlyEnter != null)
                    {
                        this.OnFlyEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.HURT)
                {
                    if (this.OnDriveHighSpeedLeave != null)
                    {
                        this.OnDriveHighSpeedLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Hurt;
                    if (this.OnHurtEnter != null)
                    {
                        this.OnHurtEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.CRASH)
                {
                    if (this.OnDriveHighSpeedLeave != null)
                    {
                        this.OnDriveHighSpeedLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Crash;
                    if (this.OnCrashEnter != null)
                    {
                        this.OnCrashEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.MANUAL_RESET)
                {
                    if (this.OnDriveHighSpeedLeave != null)
                    {
                        this.OnDriveHighSpeedLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Stand;
                    if (this.OnStandEnter != null)
                    {
                        this.OnStandEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.ATTACK)
                {
                    if (this.OnDriveHighSpeedLeave != null)
                    {
                        this.OnDriveHighSpeedLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Attack;
                    if (this.OnAttackEnter != null)
                    {
                        this.OnAttackEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.SPEED_DOWN)
                {
                    if (this.OnDriveHighSpeedLeave != null)
                    {
                        this.OnDriveHighSpeedLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Drive;
                    if (this.OnDriveEnter != null)
                    {
                        this.OnDriveEnter(obj);
                    }
                    return;
                }
                return;
            // Fly accepts only END_FLY and MANUAL_RESET. END_FLY lands in Drive whether flight
            // began from Drive or Drive_HighSpeed. HURT and CRASH are ignored while flying.
            case MotorFSM.State.Fly:
                if (events == MotorFSM.Event.END_FLY)
                {
                    if (this.OnFlyLeave != null)
                    {
                        this.OnFlyLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Drive;
                    if (this.OnDriveEnter != null)
                    {
                        this.OnDriveEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.MANUAL_RESET)
                {
                    if (this.OnFlyLeave != null)
                    {
                        this.OnFlyLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Stand;
                    if (this.OnStandEnter != null)
                    {
                        this.OnStandEnter(obj);
                    }
                    return;
                }
                return;
            // Hurt recovers to Drive on END_HURT, even when it was entered from Drive_HighSpeed, a
            // turn or Attack. It can also escalate to Crash or be reset to Stand.
            case MotorFSM.State.Hurt:
                if (events == MotorFSM.Event.END_HURT)
                {
                    if (this.OnHurtLeave != null)
                    {
                        this.OnHurtLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Drive;
                    if (this.OnDriveEnter != null)
                    {
                        this.OnDriveEnter(obj);
                    }
                    return;
                }
                // From Hurt, CRASH raises OnHurtLeave, then OnCrashEnter, leaving lastState at
                // Hurt.
                if (events == MotorFSM.Event.CRASH)
                {
                    if (this.OnHurtLeave != null)
                    {
                        this.OnHurtLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Crash;
                    if (this.OnCrashEnter != null)
                    {
                        this.OnCrashEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.MANUAL_RESET)
                {
                    if (this.OnHurtLeave != null)
                    {
                        this.OnHurtLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Stand;
                    if (this.OnStandEnter != null)
                    {
                        this.OnStandEnter(obj);
                    }
                    return;
                }
                return;
            // Stand's only exit is START_DRIVE into Drive; every other event, including
            // MANUAL_RESET and STOP, does nothing here.
            case MotorFSM.State.Stand:
                if (events == MotorFSM.Event.START_DRIVE)
                {
                    if (this.OnStandLeave != null)
                    {
                        this.OnStandLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Drive;
                    if (this.OnDriveEnter != null)
                    {
                        this.OnDriveEnter(obj);
                    }
                    return;
                }
                return;
            // Weedout has no exits and no Leave event. Every event returns here without change,
            // and only SetCurrentState can move the machine elsewhere.
            case MotorFSM.State.Weedout:
                return;
            // TurnLeft accepts eight events. It can end into Drive (SPEED_DOWN), Drive_HighSpeed
            // (ARRIVE_HIGH_SPEED) or Stand (STOP, MANUAL_RESET), switch to TurnRight, or go to
            // Hurt, Attack or Crash. A repeated TURNLEFT and START_FLY are ignored.
            case MotorFSM.State.TurnLeft:
                if (events == MotorFSM.Event.HURT)
                {
                    if (this.OnTurnLeftLeave != null)
                    {
                        this.OnTurnLeftLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Hurt;
                    if (this.OnHurtEnter != null)
                    {
                        this.OnHurtEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.ATTACK)
                {
                    if (this.OnTurnLeftLeave != null)
                    {
                        this.OnTurnLeftLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Attack;
                    if (this.OnAttackEnter != null)
                    {
                        this.OnAttackEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.CRASH)
                {
                    if (this.OnTurnLeftLeave != null)
                    {
                        this.OnTurnLeftLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Crash;
                    if (this.OnCrashEnter != null)
                    {
                        this.OnCrashEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.MANUAL_RESET)
                {
                    if (this.OnTurnLeftLeave != null)
                    {
                        this.OnTurnLeftLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Stand;
                    if (this.OnStandEnter != null)
                    {
                        this.OnStandEnter(obj);
                    }
                    return;
                }
                // Example: Drive_HighSpeed, then TURNLEFT, then SPEED_DOWN ends in Drive with
                // lastState TurnLeft, not back in Drive_HighSpeed.
                if (events == MotorFSM.Event.SPEED_DOWN)
                {
                    if (this.OnTurnLeftLeave != null)
                    {
                        this.OnTurnLeftLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Drive;
                    if (this.OnDriveEnter != null)
                    {
                        this.OnDriveEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.STOP)
                {
                    if (this.OnTurnLeftLeave != null)
                    {
                        this.OnTurnLeftLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Stand;
                    if (this.OnStandEnter != null)
                    {
                        this.OnStandEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.ARRIVE_HIGH_SPEED)
                {
                    if (this.OnTurnLeftLeave != null)
                    {
                        this.OnTurnLeftLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Drive_HighSpeed;
                    if (this.OnDriveHighSpeedEnter != null)
                    {
                        this.OnDriveHighSpeedEnter(obj);
                    }
                    return;
                }
                // Switching directly to TurnRight raises OnTurnLeftLeave, then OnTurnRightEnter,
                // with no Drive state in between, so lastState becomes TurnLeft.
                if (events == MotorFSM.Event.TURNRIGHT)
                {
                    if (this.OnTurnLeftLeave != null)
                    {
                        this.OnTurnLeftLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.TurnRight;
                    if (this.OnTurnRightEnter != null)
                    {
                        this.OnTurnRightEnter(obj);
                    }
                    return;
                }
                return;
            // TurnRight mirrors TurnLeft: TURNLEFT is its direct switch to the other turn, and
            // TURNRIGHT is ignored.
            case MotorFSM.State.TurnRight:
                if (events == MotorFSM.Event.HURT)
                {
                    if (this.OnTurnRightLeave != null)
                    {
                        this.OnTurnRightLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Hurt;
                    if (this.OnHurtEnter != null)
                    {
                        this.OnHurtEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.ATTACK)
                {
                    if (this.OnTurnRightLeave != null)
                    {
                        this.OnTurnRightLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Attack;
                    if (this.OnAttackEnter != null)
                    {
                        this.OnAttackEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.CRASH)
                {
                    if (this.OnTurnRightLeave != null)
                    {
                        this.OnTurnRightLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Crash;
                    if (this.OnCrashEnter != null)
                    {
                        this.OnCrashEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.MANUAL_RESET)
                {
                    if (this.OnTurnRightLeave != null)
                    {
                        this.OnTurnRightLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Stand;
                    if (this.OnStandEnter != null)
                    {
                        this.OnStandEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.SPEED_DOWN)
                {
                    if (this.OnTurnRightLeave != null)
                    {
                        this.OnTurnRightLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Drive;
                    if (this.OnDriveEnter != null)
                    {
                        this.OnDriveEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.STOP)
                {
                    if (this.OnTurnRightLeave != null)
                    {
                        this.OnTurnRightLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Stand;
                    if (this.OnStandEnter != null)
                    {
                        this.OnStandEnter(obj);
                    }
                    return;
                }
                if (events == MotorFSM.Event.ARRIVE_HIGH_SPEED)
                {
                    if (this.OnTurnRightLeave != null)
                    {
                        this.OnTurnRightLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.Drive_HighSpeed;
                    if (this.OnDriveHighSpeedEnter != null)
                    {
                        this.OnDriveHighSpeedEnter(obj);
                    }
                    return;
                }
                // This branch has no return of its own; control falls to the return after it, with
                // the same effect as the other branches.
                if (events == MotorFSM.Event.TURNLEFT)
                {
                    if (this.OnTurnRightLeave != null)
                    {
                        this.OnTurnRightLeave(obj);
                    }
                    this._lastState = this._currentState;
                    this._currentState = MotorFSM.State.TurnLeft;
                    if (this.OnTurnLeftEnter != null)
                    {
                        this.OnTurnLeftEnter(obj);
                    }
                }
                return;
            // Reached only when _currentState holds a value outside the declared members, which
            // only a cast passed to SetCurrentState can produce; the event is then ignored.
            default:
                return;
        }
    }
}
