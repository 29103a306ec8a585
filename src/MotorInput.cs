/*
 * Holds one racer's control values (steering, throttle, brake, nitro), which this class and its
 * subclass write, and drives the racer's animation state machine from them. Start builds a
 * MotorFSM and attaches enter and leave handlers, most of which forward the new state to the
 * skin's animations. It also saves the spawn pose and layer, collects the track waypoints and
 * registers with EliminateRank. Each Update advances the waypoint index and moves the FSM between
 * stand, drive, high-speed and turning states by speed and Horizontal. Reset and crashes set a
 * flag that FixedUpdate uses to move the racer back onto the track, followed by a one-second
 * blinking reset window, while a 0.2-second timer flags wrong-way driving.
 */
using UnityEngine;
using System.Collections;
using System;

// this class saving motor's input such as forward, back, left, right, reset, and so on
// and also this class save some environment messages such as waypoints
public class MotorInput : MonoBehaviour 
{
    /// <summary>
    /// Set to false by MotorInputAi.Start; gates vibration, revival sprint, attack voices and
    /// damage recovery for the player.
    /// </summary>
    [NonSerialized]
    public bool isPlayer;
    /// <summary>
    /// Linked to this GameObject's components by OnValidate, together with rr and playerSkin.
    /// </summary>
    public MotorControl control;
    public MotorPlayerSkinController playerSkin;   
    /// <summary>
    /// Created in Start; isCrash, Crash and Update read it, so none of them may run before Start.
    /// </summary>
    [NonSerialized]
    public MotorFSM fsm;
    public RacingGameKit.Racer_Register rr;
    /// <summary>
    /// Radius and layers for OnAttackEnter's overlap search for the nearest target.
    /// </summary>
    public AttackSetting attackSetting;
   
    /// <summary>
    /// Refreshed five times a second by CheckWrongWay rather than every frame.
    /// </summary>
    [NonSerialized]
    public bool isWrongWay;
    [System.Serializable]
    public class AttackSetting 
    {
        public LayerMask attackLayer;
        public float radius = 40;
    }
    
    /// <summary>
    /// True for one second after FixedUpdate moves the racer; CheckWrongWay treats that window as
    /// right-way driving.
    /// </summary>
    protected bool isResetState;

    /// <summary>
    /// Set by Reset and cleared by the next FixedUpdate, so the teleport happens in the physics
    /// step.
    /// </summary>
    private bool needReset;
    /// <summary>
    /// Child renderers toggled by the blink; filled on the first ResetBlink and re-read after the
    /// skin is reborn.
    /// </summary>
    private Renderer[] renderers;
    /// <summary>
    /// Layer saved in Start; DisableResetState restores it after a crash has moved the hierarchy to
    /// MotorResetTempLayer.
    /// </summary>
    private int originLayer;
    private Vector3 defaultPos;
    private Quaternion defaultRotation;

    // Waypoints
    protected ArrayList waypoints;
    /// <summary>
    /// Index into waypoints of the next target; it wraps to 0 after the last one, and missiles are
    /// given it too.
    /// </summary>
    protected int currentWaypoint;
    private bool brake;

    /// <summary>
    /// Set by Eliminate; OnCrashEnter then keeps the racer in Crash instead of scheduling a reset.
    /// </summary>
    [NonSerialized]
    public bool isEliminated;

    public bool Brake { get { return brake; } set { brake = value; } }
    /// <summary>
    /// A value of -1 means no sample yet, so the first CheckWrongWay sample is stored without being
    /// judged.
    /// </summary>
    private float lastDistance = -1;

    [NonSerialized]
    public WeaponType weapon;
    [NonSerialized]
    public bool isStartSprint;
    [NonSerialized]
    public bool isResetSprint;
    [NonSerialized]
    public bool forceNitro;
    [NonSerialized]
    public bool isReserve;
    
    /// <summary>
    /// Index into GameData.MuityplayerInfos in Update; MotorInputAi.OnSpawn sets it and reads
    /// aiInfos at index - 1.
    /// </summary>
    public int index = -1;

    public GameObject missile;
    /// <summary>
    /// ShootMissile uses only the first entry.
    /// </summary>
    public Transform[] missileStartPoint;

    public GameObject resetSprintEffect;
    public GameObject startSprintEffect;
    public ShieldTrigger shieldTrigger;
    public GameObject magnetEffectPrefab;
    public GameObject shieldBreakePrefab;

    /// <summary>
    /// Instance created in Start when magnetEffectPrefab is set; it stays null otherwise.
    /// </summary>
    [NonSerialized]
    public GameObject magnetEffect;
    public GameObject focusEffectPrefab;

    private float horizontal;
    public float Horizontal
    {
        get
        {
            return horizontal;
        }
        set
        {
            // Clamped to [-1, 1], so MotorInputAi's scaled steering value of 5 is stored as 1.
            horizontal = Mathf.Clamp(value, -1, 1);
        }
    }

    private float vertical;
    public float Vertical
    {
        get
        {
            return vertical;
        }
        set
        {
            // Clamped the same way; AI code sets it to 1 or 0.
            vertical = Mathf.Clamp(value, -1, 1);
        }
    }

    private bool nitro;
    public bool Nitro
    {
        get
        {
            return nitro;
        }
        set
        {
            nitro = value;
        }
    }

    public bool isCrash
    {
        get
        {
            // True only while the FSM is in Crash; Crash() checks it to avoid sending CRASH twice.
            return fsm.currentState() == MotorFSM.State.Crash;
        }
    }
   
	protected void Start () 
    {
        // The magnet effect is created once, parented a quarter unit above the racer and hidden
        // until other code shows it.
        if (magnetEffectPrefab != null)
        {
            magnetEffect = Instantiate(magnetEffectPrefab) as GameObject;
            magnetEffect.transform.parent = transform; 
            magnetEffect.transform.localPosition = new Vector3(0, 0.25f, 0);
            magnetEffect.transform.localRotation = Quaternion.identity;
            magnetEffect.transform.localScale = Vector3.one;
            magnetEffect.SetActive(false);
        }

        // Handlers are attached here, before Update sends the first event, so the very first
        // transition already reaches the skin.
        fsm = new MotorFSM();
        fsm.OnAttackEnter += OnAttackEnter;
        fsm.OnAttackLeave += OnAttackLeave;
        fsm.OnFlyEnter += OnFlyEnter;
        fsm.OnFlyLeave += OnFlyLeave;
        fsm.OnHurtEnter += OnHurtEnter;
        fsm.OnHurtLeave += OnHurtLeave;
        fsm.OnStandEnter += OnStandEnter;
        fsm.OnStandLeave += OnStandLeave;
        fsm.OnWeedoutEnter += OnWeedoutEnter;
        fsm.OnCrashEnter += OnCrashEnter;
        fsm.OnCrashLeave += OnCrashLeave;
        fsm.OnDriveEnter += OnDriveEnter;
        fsm.OnDriveLeave += OnDriveLeave;
        fsm.OnDriveHighSpeedEnter += OnDriveHighSpeedEnter;
        fsm.OnDriveHighSpeedLeave += OnDriveHighSpeedLeave;
        fsm.OnTurnLeftEnter += OnTurnLeftEnter;
        fsm.OnTurnLeftLeave += OnTurnLeftLeave;
        fsm.OnTurnRightEnter += OnTurnRightEnter;
        fsm.OnTurnRightLeave += OnTurnRightLeave;

        // Captured before any crash can change the layer of the hierarchy.
        originLayer = gameObject.layer;

        // The wrong-way check starts at once and repeats every 0.2 seconds.
        InvokeRepeating("CheckWrongWay", 0, 0.2f);
        // Spawn pose, used by FixedUpdate when the race kit has no closest distance point.
        defaultPos = transform.position;
        defaultRotation = transform.rotation;

        GetWaypoints();

        if (shieldTrigger)
        {
            shieldTrigger.timer = 20;
        }

        EliminateRank.Instance().AddRacer(this);
    }

    protected void OnEnable()
    {    
    }
    
    /// <summary>
    /// Ends a reset window that is still running, so a racer disabled mid-blink is not left hidden
    /// or on the temporary layer.
    /// </summary>
    protected void OnDisable()
    {
        DisableResetState();
    }
    
	protected void Update () 
    {
        // In multiplayer levels the shared info entry keeps this racer's rank and time up to date
        // until the racer or the entry is finished.
        switch (GameData.selectedLevel.levelType)
        {
            case LevelType.MultiplayerClassic:
            case LevelType.MultiplayerKnockout:
                if (!rr.IsRacerFinished && !GameData.MuityplayerInfos[index].IsFinish)
                {
                    GameData.MuityplayerInfos[index].Rank = (int)rr.RacerDetail.RacerStanding;
                    GameData.MuityplayerInfos[index].Time = GameData.selectedLevel.CurrentTime;
                }
                break;
            default:
                break;
        }

        // CheckWayPoint reads waypoints[currentWaypoint], so it needs GetWaypoints to have run and
        // the list to be non-empty.
        CheckWayPoint();

        if (startSprintEffect != null)
        {
            // While the start sprint shows, the effect faces the spot the racer would reach in ten
            // seconds at its current velocity, with no pitch and local Z kept at 0.
            if (startSprintEffect.activeSelf)
            {
                Vector3 targetPos = transform.position + rigidbody.velocity * 10;
                startSprintEffect.transform.LookAt(targetPos);
                startSprintEffect.transform.SetLocalEulerAngleX(0);
                startSprintEffect.transform.SetLocalPositionZ(0);
            }
        }

        // Speed thresholds leave a gap: Stand and Drive switch at 7, and Drive goes high speed
        // above 100 but drops back only below 90, so at 95 the current state is kept rather than
        // flickering.
        switch (fsm.currentState())
        {
            case MotorFSM.State.Stand:
                if (control.speed > 7)
                {
                    fsm.processEvent(MotorFSM.Event.START_DRIVE);
                }
                break;
            case MotorFSM.State.Drive:
                if (control.speed < 7)
                {
                    fsm.processEvent(MotorFSM.Event.STOP);
                }
                else if (control.speed > 100)
                {
                    fsm.processEvent(MotorFSM.Event.ARRIVE_HIGH_SPEED);
                }
                // Steering beyond ±0.5 sends a turn event, and this can happen in the same frame
                // as a speed event.
                if (this.Horizontal > 0.5)
                {
                    fsm.processEvent(MotorFSM.Event.TURNRIGHT);
                }
                else if (this.Horizontal < -0.5)
                {
                    fsm.processEvent(MotorFSM.Event.TURNLEFT);
                }
                break;
            case MotorFSM.State.Drive_HighSpeed:
                if (control.speed < 90)
                {
                    fsm.processEvent(MotorFSM.Event.SPEED_DOWN);
                }
                if (this.Horizontal > 0.5)
                {
                    fsm.processEvent(MotorFSM.Event.TURNRIGHT);
                }
                else if (this.Horizontal < -0.5)
                {
                    fsm.processEvent(MotorFSM.Event.TURNLEFT);
                }
                break;
            // Holding left below -0.5 stays in TurnLeft and steering past 0.5 switches to
            // TurnRight. A centred stick sends SPEED_DOWN below 90 or ARRIVE_HIGH_SPEED above 100;
            // between 90 and 100 no event is sent.
            case MotorFSM.State.TurnLeft:
                if (this.Horizontal < -0.5)
                {
                }
                else if (this.Horizontal > 0.5)
                {
                    fsm.processEvent(MotorFSM.Event.TURNRIGHT);
                }
                else
                {
                    if (control.speed < 90)
                    {
                        fsm.processEvent(MotorFSM.Event.SPEED_DOWN);
                    }
                    else if (control.speed > 100)
                    {
                        fsm.processEvent(MotorFSM.Event.ARRIVE_HIGH_SPEED);
                    }
                }
                break;
            // Mirror of TurnLeft: only a Horizontal at or below 0.5 can lead out of TurnRight.
            case MotorFSM.State.TurnRight:
                if (this.Horizontal <= 0.5)
                {
                    if (this.Horizontal < -0.5)
                    {
                        fsm.processEvent(MotorFSM.Event.TURNLEFT);
                    }
                    else
                    {
                        if (control.speed < 90)
                        {
                            fsm.processEvent(MotorFSM.Event.SPEED_DOWN);
                        }
                        else if (control.speed > 100)
                        {
                            fsm.processEvent(MotorFSM.Event.ARRIVE_HIGH_SPEED);
                        }
                    }
                }
                break;
            default:
                break;
        }
	}

    /// <summary>
    /// Carries out the move requested by Reset inside the physics step, together with the wipe of
    /// the rigidbody velocities.
    /// </summary>
    protected void FixedUpdate()
    {
        if (needReset)
        {
            // Cleared first, so one Reset call moves the racer only once.
            needReset = false;

            Vector3 pos;
            Quaternion rotation;
            // The race kit's closest distance point gives the position (2 units higher) and
            // heading; without one the spawn pose is used.
            if (rr.ClosestDP)
            {
                pos = rr.ClosestDP.transform.position + Vector3.up * 2;
                rotation = rr.ClosestDP.transform.rotation;
            }
            else
            {
                pos = defaultPos;
                rotation = defaultRotation;
            }
            transform.position = pos;
            transform.rotation = rotation;

            RaycastHit hitInfo;
            // make sure the racer not float or below the track, 
            if (Physics.Linecast(pos, pos + Vector3.down * 50, out hitInfo, 1 << LayerMask.NameToLayer("Road")))
            {
                // Places the racer 0.7 above the road hit found within 50 units below; if the cast
                // misses, the racer stays at the raised point.
                transform.SetPositionY(hitInfo.point.y + 0.7f);    
            }
            // Both velocities are zeroed so the motion from before the crash does not carry into
            // the new position.
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;

            // Opens the reset window; CheckWrongWay reports no wrong way while it lasts.
            isResetState = true;

            Invoke("DisableResetState", 1); // 1 seconds to reset state
        }
    }
    
    /// <summary>
    /// Ignored unless the race has started. isCrash chooses AUTO_RESET or MANUAL_RESET for the FSM,
    /// the move waits for FixedUpdate, and blinking starts at once, every 0.1 s, until
    /// DisableResetState. Players also get the revival sprint and, after a crash,
    /// PlayExeMessage.RecoverDamage.
    /// </summary>
    public void Reset(bool isCrash)
    {
        if (GameStaticData.myRaceManager.raceState != RaceState.Started) // if the race is not begun, do no reset
        {
            return;
        }

        fsm.processEvent(isCrash ? MotorFSM.Event.AUTO_RESET : MotorFSM.Event.MANUAL_RESET);
        needReset = true;

        InvokeRepeating("ResetBlink", 0, 0.1f);

        if (isPlayer)
        {
            EnableResetSprint();

            if (isCrash)
            {
                PlayExeMessage.instance.RecoverDamage();
            }
        }
    }
    
    /// <summary>
    /// Compares race distances sampled 0.2 s apart: 120.0 followed by 119.1 is a drop of 0.9, which
    /// is above 0.7, so isWrongWay becomes true, while 120.0 followed by 119.5 clears it. During
    /// the reset window the sample is refreshed and the flag cleared, so the jump from the move is
    /// not counted.
    /// </summary>
    private void CheckWrongWay()
    {
        if (isResetState)
        {
            lastDistance = rr.RacerDetail.RacerDistance;
            isWrongWay = false;
            return;
        }

        // Before the start or after the finish the sample is left as it is and the flag keeps its
        // last value.
        if (rr.IsRacerStarted && !rr.IsRacerFinished)
        {
            if (lastDistance < 0)
            {
                lastDistance = rr.RacerDetail.RacerDistance;
                return;
            }

            if (lastDistance - rr.RacerDetail.RacerDistance > 0.7f)
            {
                isWrongWay = true;
            }
            else
            {
                isWrongWay = false;
            }

            lastDistance = rr.RacerDetail.RacerDistance;
        }
    }

    /// <summary>
    /// Ends the reset window: stops the blink, returns the whole hierarchy to the saved layer and
    /// turns back on any renderers the blink left off. Invoked one second after the move and from
    /// OnDisable.
    /// </summary>
    private void DisableResetState()
    {
        isResetState = false;

        CancelInvoke("ResetBlink");
        SetToLayer(originLayer);
        // renderers is still null if no blink has run, so there is nothing to turn back on.
        if (renderers == null)
        {
            return;
        }
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i] != null)
	        {
                renderers[i].enabled = true;
            }
        }
    }
    
    /// <summary>
    /// Toggles all cached renderers together, taking the new state from the first one. Calls during
    /// a pause do nothing, so the blink freezes.
    /// </summary>
    private void ResetBlink()
    {
        if (GameStaticData.pauseController.activatePause)
        {
            return;   
        }

        // Read on the first blink and reused afterwards.
        if (renderers == null || renderers.Length == 0)
        {
            renderers = GetComponentsInChildren<Renderer>();
        }


        bool enabled = !renderers[0].enabled;
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i] != null)
	        {
                renderers[i].enabled = enabled;
            }
        }
    }

    /// <summary>
    /// GetComponentsInChildren includes the object itself, so the root and every descendant get the
    /// layer. Callers pass a layer index (originLayer or a NameToLayer result), which converts to
    /// and from LayerMask.
    /// </summary>
    public void SetToLayer(LayerMask layer)
    {
        Transform[] ts = GetComponentsInChildren<Transform>();
        for (int i = 0; i < ts.Length; i++)
        {
            ts[i].gameObject.layer = layer;
        }
    }

    /// <summary>
    /// Builds the waypoint list from every descendant of the race manager's distance container, in
    /// hierarchy order. Entry 0 of GetComponentsInChildren is the container itself, so the loop
    /// starts at 1.
    /// </summary>
    private void GetWaypoints()
    {
        RacingGameKit.Race_Manager raceManager = GameStaticData.raceManager;
        GameObject obj = raceManager.DistanceTransformContainer;
        Transform[] trs = obj.GetComponentsInChildren<Transform>();
        waypoints = new ArrayList();
        
        for (int i = 1; i < trs.Length; i++)
        {
            waypoints.Add(trs[i].gameObject);
        }
    }

    /// <summary>
    /// Sends CRASH only when the racer is not already in Crash, so repeated hits during a crash do
    /// not restart it.
    /// </summary>
    public void Crash()
    {
        if(isCrash)
        {
            return;
        }
        fsm.processEvent(MotorFSM.Event.CRASH);
    }

    /// <summary>
    /// Scheduled two seconds after a crash: resets as an automatic reset, revives the skin, then
    /// re-reads renderers so the blink covers the skin's current children.
    /// </summary>
    void ResetAfterTime()
    {
        Reset(true);
        
        playerSkin.Reborn();       
        renderers = GetComponentsInChildren<Renderer>();
    }

    /// <summary>
    /// Measures the distance to the current waypoint with the target moved to the racer's height,
    /// so a height difference does not count. Within 25 units the index advances; with 10
    /// waypoints, index 9 goes to 0.
    /// </summary>
    private void CheckWayPoint()
    {
        Transform targetTransform = ((GameObject)waypoints[currentWaypoint]).transform;
        Vector3 relative = transform.InverseTransformPoint(targetTransform.position.x
            , transform.position.y, targetTransform.position.z);

        if (relative.magnitude <25 )
        {
            currentWaypoint++;
            if (currentWaypoint >= waypoints.Count)
            {
                currentWaypoint = 0;
            }
        }
    }

    /// <summary>
    /// Picks the nearest collider within attackSetting.radius on the attack layers, skipping this
    /// racer's own parts, and sets the attack side from where that target lies; with no target the
    /// side is a coin flip. It then plays the attack animation starting from the previous state.
    /// </summary>
    void OnAttackEnter(UnityEngine.Object obj)
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, attackSetting.radius, attackSetting.attackLayer);
        // The starting minimum of 100 is above the default radius of 40; with a radius above 100,
        // hits farther than 100 units are never chosen.
        float minDistance = 100;
        Collider choiceCollider = null;

        if (colliders.Length > 0)
        {
            for (int i = 0; i < colliders.Length; i++)
            {
                // Colliders whose root is this racer belong to its own hierarchy.
                if (colliders[i].transform.root.gameObject.Equals(gameObject))
                {
                    continue;
                }
                float dis = Vector3.Distance(transform.position, colliders[i].gameObject.transform.position);
                if (dis < minDistance)
                {
                    minDistance = dis;
                    choiceCollider = colliders[i];
                }
            }
        }

        // if there is a motor near this one
        if (choiceCollider != null)
        {
            Vector3 relative = transform.InverseTransformPoint(choiceCollider.transform.position.x
                , transform.position.y, choiceCollider.transform.position.z);

            // A negative local x means the target is on the racer's left.
            if (relative.x < 0)
            {
                playerSkin.attackLeft = true;
            }
            else
            {
                playerSkin.attackLeft = false;
            }
        }
        else
        {
            playerSkin.attackLeft = UnityEngine.Random.value < 0.5f ? true : false;
        }

        if (isPlayer)
        {
            SoundManager.instance.PlayKnockedVoices();
        }

        playerSkin.PlayAnimation(MotorFSM.State.Attack, fsm.lastState());
    }
  
    void OnAttackLeave(UnityEngine.Object obj)
    {
        // Hides the weapon on the side chosen in OnAttackEnter.
        playerSkin.player.ShowWeapon(false, playerSkin.attackLeft);
    }

    /// <summary>
    /// Vibrates for the player when shock is enabled, moves the whole hierarchy to
    /// MotorResetTempLayer and plays the skin's crash. A racer that is not eliminated is reset two
    /// seconds later; an eliminated one is held in Crash and, if it is an AI, hidden two seconds
    /// later instead.
    /// </summary>
    void OnCrashEnter(UnityEngine.Object obj)
    {
        if (isPlayer && GameData.isShockOpened)
        {
            Handheld.Vibrate();
        }

        SetToLayer(LayerMask.NameToLayer("MotorResetTempLayer"));

        playerSkin.Crash();

        if (isEliminated)
        {
            // Eliminate calls this handler directly rather than through an FSM event, so the Crash
            // state is set here.
            fsm.SetCurrentState(MotorFSM.State.Crash);

            if (!isPlayer)
            {
                // Drops a reset that an earlier crash may have scheduled, so the eliminated AI is
                // not revived.
                CancelInvoke("ResetAfterTime");
                Invoke("DisableAfterTime", 2);
            }
        }
        else
        {
            Invoke("ResetAfterTime", 2);
        }
    }

    void OnCrashLeave(UnityEngine.Object obj)
    {
    }

    void OnDriveEnter(UnityEngine.Object obj)
    {
         playerSkin.PlayAnimation(MotorFSM.State.Drive, fsm.lastState());
    }

    void OnDriveLeave(UnityEngine.Object obj)
    {
    }

    void OnDriveHighSpeedEnter(UnityEngine.Object obj)
    {
        playerSkin.PlayAnimation(MotorFSM.State.Drive_HighSpeed, fsm.lastState());
    }

    void OnDriveHighSpeedLeave(UnityEngine.Object obj)
    {
    }

    void OnFlyEnter(UnityEngine.Object obj)
    {
        playerSkin.PlayAnimation(MotorFSM.State.Fly, fsm.lastState());
    }

    void OnFlyLeave(UnityEngine.Object obj)
    {
    }

    void OnHurtEnter(UnityEngine.Object obj)
    {
        // After the hurt animation, the racer is pushed sideways with a force of 10000: to its
        // right when hurtLeft is set and to its left otherwise.
        playerSkin.PlayAnimation(MotorFSM.State.Hurt, fsm.lastState());

        // add a hurt force
        Vector3 direction;
        if (playerSkin.hurtLeft)
        {
            direction = Quaternion.Euler(0, 90, 0) * transform.forward * 10000f;
        }
        else
        {
            direction = Quaternion.Euler(0, -90, 0) * transform.forward * 10000f;
        }
        rigidbody.AddForce(direction);
    }

    void OnHurtLeave(UnityEngine.Object obj)
    {
    }

    void OnStandEnter(UnityEngine.Object obj)
    {
        playerSkin.PlayAnimation(MotorFSM.State.Stand, fsm.lastState());
    }

    void OnStandLeave(UnityEngine.Object obj)
    {
    }

    void OnWeedoutEnter(UnityEngine.Object obj)
    {
    }

    void OnTurnLeftEnter(UnityEngine.Object obj)
    {
        playerSkin.PlayAnimation(MotorFSM.State.TurnLeft, fsm.lastState());
    }

    void OnTurnLeftLeave(UnityEngine.Object obj)
    {
        // Leaving a turn plays the drive animation whatever state comes next.
        playerSkin.PlayAnimation(MotorFSM.State.Drive, fsm.lastState());
    }

    void OnTurnRightEnter(UnityEngine.Object obj)
    {
        playerSkin.PlayAnimation(MotorFSM.State.TurnRight, fsm.lastState());
    }

    void OnTurnRightLeave(UnityEngine.Object obj)
    {
        playerSkin.PlayAnimation(MotorFSM.State.Drive, fsm.lastState());
    }

    void StopForceShift()
    {
        forceNitro = false;
    }

    /// <summary>
    /// Runs only when the selected prop has a revival sprint: it shows the effect and sets
    /// isResetSprint for revivalSprintTime seconds, after which DisableResetSprint undoes both.
    /// </summary>
    public void EnableResetSprint()
    {
        if (GameData.selectedProp.isRevivalSprint)
        {
            resetSprintEffect.SetActive(true);
            isResetSprint = true;
            Invoke("DisableResetSprint", GameData.selectedProp.revivalSprintTime);
        }
    }

    private void DisableResetSprint()
    {
        resetSprintEffect.SetActive(false);
        isResetSprint = false;
    }

    /// <summary>
    /// Same pattern for the start sprint, timed by startSprintTime.
    /// </summary>
    public void EnableStartSprint()
    {
        if (GameData.selectedProp.isStartSprint)
        {
            startSprintEffect.SetActive(true);
            isStartSprint = true;
            Invoke("DisableStartSprint", GameData.selectedProp.startSprintTime);
        }
    }

    private void DisableStartSprint()
    {
        startSprintEffect.SetActive(false);
        isStartSprint = false;
    }

    /// <summary>
    /// Spawns the shield-break effect as a child at the racer's origin; does nothing outside play
    /// mode.
    /// </summary>
    public void BreakShield()
    {
        if (!Application.isPlaying)
        {
            return;
        }
        GameObject shieldBroke = Instantiate(shieldBreakePrefab) as GameObject;
        shieldBroke.transform.parent = transform; 
        shieldBroke.transform.localPosition = Vector3.zero;
        shieldBroke.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Editor hook: re-links rr and control from this GameObject and takes the first active skin
    /// controller in the scene whose root is this racer. If none matches, playerSkin keeps its
    /// current value.
    /// </summary>
    private void OnValidate()
    {
        rr = GetComponent<RacingGameKit.Racer_Register>();
        control = GetComponent<MotorControl>();

        MotorPlayerSkinController[] skins = FindObjectsOfType<MotorPlayerSkinController>();
        
        foreach (var skin in skins)
        {
            if (skin.transform.root.gameObject == gameObject)
            {
                playerSkin = skin;
                break;
            }
        }
    }

    /// <summary>
    /// Marks the racer eliminated, cancels any pending reset and runs the crash handling directly,
    /// so the racer stays down.
    /// </summary>
    public void Eliminate()
    {
        isEliminated = true;
        CancelInvoke("ResetAfterTime");

        OnCrashEnter(null);
    }

    /// <summary>
    /// Hides the racer, the skin's player object if there is one, and the minimap tag; this object
    /// needs a MinimapTag component.
    /// </summary>
    void DisableAfterTime()
    {
        gameObject.SetActive(false);
        if (playerSkin.player != null)
        {
            playerSkin.player.gameObject.SetActive(false);
        }
        GetComponent<MinimapTag>().tagInstance.gameObject.SetActive(false);

    }

    // < 0 below, = 0 equal, > 0 above
    public static int Compare(MotorInput x, MotorInput y)
    {
        // A null argument logs an error and returns -1 instead of comparing.
        if (x == null || y == null)
        {
            Debug.LogError("can not compare null");
            return -1;       
        }

        // Sorts by RacerStanding in ascending order: standings x = 1 and y = 3 give -1.
        if (x.rr.RacerStanding > y.rr.RacerStanding)
        {
            return 1;
        }
        else if (x.rr.RacerStanding == y.rr.RacerStanding)
        {
            return 0;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Spawns the missile at the first start point, makes it ignore this racer's rigidbody, and
    /// passes it the shared waypoint list together with the current index.
    /// </summary>
    public void ShootMissile()
    {
        GameObject m = (GameObject)Instantiate(missile, missileStartPoint[0].position, missileStartPoint[0].rotation);
        MissleParent pareent = m.GetComponent<MissleParent>();
        pareent.SetIgnore(rigidbody);
        pareent.SetWayPoints(waypoints, currentWaypoint);
    }
}
