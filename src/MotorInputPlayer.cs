/*
 * Turns the race HUD's messages into this bike's input flags and actions, and sets itself into the
 * shared static fields at Start. Each frame it sets throttle from the race state and steering from
 * the turn flags, raises the wrong-way message and, with auto-attack on, fires attacks at a
 * limited rate. Nitro uses restart a single timer, so the latest use sets when it ends.
 */
using UnityEngine;

/// <summary>
/// The player's bike: takes its input from the race HUD messages, registers itself for the AI,
/// shows the focus effect when a missile is aimed at it and the wrong-way tip while it drives
/// back. The speed prop and added nitro force the nitro for nitroTime seconds (per 100 added);
/// the camera button switches between the bike's cameras. With auto-attack on it strikes a rider
/// within attackReach every attackInterval seconds.
/// </summary>
public class MotorInputPlayer : MotorInput
{
    public float focusTime = 3f;
    public float nitroTime = 3f;
    public float attackReach = 5f;
    public float attackInterval = 0.5f;
    public GameObject[] cameras;

    private GameObject focusEffect;
    private int cameraIndex;
    private float nextAttackTime;

    /// <summary>
    /// base.Start runs first, so rr is set before RacerDetail is read from it. Every message
    /// subscribed here is removed in OnDestroy, and the two lists must stay paired.
    /// </summary>
    private new void Start()
    {
        base.Start();
        isPlayer = true;
        index = 0;
        GameStaticData.inputPlayer = this;
        GameStaticData.player = gameObject;
        GameStaticData.playerDetail = rr.RacerDetail;
        PlayExeMessage.doStartBrakeMotor += StartBrake;
        PlayExeMessage.doEndBrakeMotor += EndBrake;
        PlayExeMessage.doStartSpeedMotor += StartNitro;
        PlayExeMessage.doEndSpeedMotor += EndNitro;
        PlayExeMessage.doUseSpeedMotor += UseSpeed;
        PlayExeMessage.doUseAddNitro += AddNitro;
        PlayExeMessage.doUseMissile += ShootMissile;
        PlayExeMessage.doUseWeapon += Attack;
        PlayExeMessage.doUseShield += OpenShield;
        PlayExeMessage.doResetGame += ManualReset;
        PlayExeMessage.doChangeCamera += ChangeCamera;
    }

    void OnDestroy()
    {
        PlayExeMessage.doStartBrakeMotor -= StartBrake;
        PlayExeMessage.doEndBrakeMotor -= EndBrake;
        PlayExeMessage.doStartSpeedMotor -= StartNitro;
        PlayExeMessage.doEndSpeedMotor -= EndNitro;
        PlayExeMessage.doUseSpeedMotor -= UseSpeed;
        PlayExeMessage.doUseAddNitro -= AddNitro;
        PlayExeMessage.doUseMissile -= ShootMissile;
        PlayExeMessage.doUseWeapon -= Attack;
        PlayExeMessage.doUseShield -= OpenShield;
        PlayExeMessage.doResetGame -= ManualReset;
        PlayExeMessage.doChangeCamera -= ChangeCamera;
    }

    private new void Update()
    {
        base.Update();
        // Throttle is full only while the race is started and this racer has not finished, so a
        // paused or ended race sets Vertical to 0.
        bool racing = GameStaticData.myRaceManager.raceState == RaceState.Started && !rr.IsRacerFinished;
        Vertical = racing ? 1 : 0;
        // If both turn flags are set, left wins.
        Horizontal = GameData.isTurnLeft ? -1 : (GameData.isTurnRight ? 1 : 0);
        if (isWrongWay)
        {
            PlayExeMessage.instance.ErrorWay();
        }
        // This needs at least two colliders within reach on the attack layer; if the bike's own
        // collider is on that layer, it is one of the two.
        if (racing && GameData.isAutoAttack && Time.time >= nextAttackTime && Physics.OverlapSphere(transform.position, attackReach, attackSetting.attackLayer).Length > 1)
        {
            // Limits auto-attacks; with attackInterval 0.5, an attack at time 10 blocks the next
            // one until 10.5.
            nextAttackTime = Time.time + attackInterval;
            Attack();
        }
    }

    /// <summary>
    /// The effect is created on the first call and parented at the bike's origin. Later calls reuse
    /// it and restart the hide timer, so it stays visible focusTime seconds after the last call.
    /// </summary>
    public void FocusEffect()
    {
        if (focusEffect == null)
        {
            focusEffect = Instantiate(focusEffectPrefab) as GameObject;
            focusEffect.transform.parent = transform;
            focusEffect.transform.localPosition = Vector3.zero;
        }
        focusEffect.SetActive(true);
        CancelInvoke("HideFocusEffect");
        Invoke("HideFocusEffect", focusTime);
    }

    private void HideFocusEffect()
    {
        focusEffect.SetActive(false);
    }

    /// <summary>
    /// This assumes cameras is not empty and that only the camera at cameraIndex is active. With 3
    /// cameras, index 2 wraps to 0.
    /// </summary>
    private void ChangeCamera()
    {
        cameras[cameraIndex].SetActive(false);
        cameraIndex = (cameraIndex + 1) % cameras.Length;
        cameras[cameraIndex].SetActive(true);
    }

    /// <summary>
    /// Cancelling first means a new use replaces the pending end rather than stacking time onto it.
    /// </summary>
    private void ForceNitro(float time)
    {
        forceNitro = true;
        CancelInvoke("StopForceShift");
        Invoke("StopForceShift", time);
    }

    private void StartBrake() { Brake = true; }
    private void EndBrake() { Brake = false; }
    private void StartNitro() { Nitro = true; }
    private void EndNitro() { Nitro = false; }
    private void UseSpeed() { ForceNitro(nitroTime); }
    /// <summary>
    /// The duration scales with the amount added; adding 50 with a nitroTime of 3 gives 1.5
    /// seconds.
    /// </summary>
    private void AddNitro(float add) { ForceNitro(nitroTime * add / 100f); }
    private void Attack() { fsm.processEvent(MotorFSM.Event.ATTACK); }
    private void ManualReset() { Reset(false); }
    private void OpenShield() { shieldTrigger.Open(true); }
}
