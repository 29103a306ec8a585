using UnityEngine;

/// <summary>
/// The player's bike: takes its input from the race HUD messages, registers itself for the AI and
/// shows the focus effect when a missile is aimed at it.
/// </summary>
public class MotorInputPlayer : MotorInput
{
    public float focusTime = 3f;

    private GameObject focusEffect;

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
        PlayExeMessage.doUseMissile += ShootMissile;
        PlayExeMessage.doUseWeapon += Attack;
        PlayExeMessage.doUseShield += OpenShield;
        PlayExeMessage.doResetGame += ManualReset;
    }

    void OnDestroy()
    {
        PlayExeMessage.doStartBrakeMotor -= StartBrake;
        PlayExeMessage.doEndBrakeMotor -= EndBrake;
        PlayExeMessage.doStartSpeedMotor -= StartNitro;
        PlayExeMessage.doEndSpeedMotor -= EndNitro;
        PlayExeMessage.doUseMissile -= ShootMissile;
        PlayExeMessage.doUseWeapon -= Attack;
        PlayExeMessage.doUseShield -= OpenShield;
        PlayExeMessage.doResetGame -= ManualReset;
    }

    private new void Update()
    {
        base.Update();
        bool racing = GameStaticData.myRaceManager.raceState == RaceState.Started && !rr.IsRacerFinished;
        Vertical = racing ? 1 : 0;
        Horizontal = GameData.isTurnLeft ? -1 : (GameData.isTurnRight ? 1 : 0);
    }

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

    private void StartBrake() { Brake = true; }
    private void EndBrake() { Brake = false; }
    private void StartNitro() { Nitro = true; }
    private void EndNitro() { Nitro = false; }
    private void Attack() { fsm.processEvent(MotorFSM.Event.ATTACK); }
    private void ManualReset() { Reset(false); }
    private void OpenShield() { shieldTrigger.Open(true); }
}
