/*
 * Turns MotorInput into a computer-driven racer that sets its own Horizontal, Vertical, Brake and
 * Nitro each frame. OnSpawn chooses a tuning set and weapon from the level's AI list, and Start
 * applies afterPlayerAttribute and adds the racer to GameStaticData.ais. Update runs the base
 * logic and holds the racer braked while the race is not running for it; otherwise, in order, it
 * picks a tuning set by distance to the player, steers to the waypoint, chooses brake and nitro,
 * avoids obstacles, resets when stuck and rolls for attacks. In multiplayer levels it also fires
 * rare missiles and shields, and ContextMenu helpers fill missile points and the shield trigger in
 * the editor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Three tuning sets; CheckPlayerPos chooses one from the race distance between this AI and the
/// player.
/// </summary>
[System.Serializable]
public class AIMotorAttributeAll
{
    public AIMotorAttribute afterPlayerAttribute;
    public AIMotorAttribute beforePlayerAttribute;
    public AIMotorAttribute nearPlayerAttribute;
}

/// <summary>
/// Copied by ApplyAttribute: speedTorque and nitroTorque become MotorControl target speeds, and the
/// attack fields are the chances per attack check in each distance band.
/// </summary>
[System.Serializable]
public class AIMotorAttribute 
{
    public float speedTorque = 100;
    public float nitroTorque = 200f;
    public float brakeTorque = 700f;
    public float maxSteerAngle = 42;
    public float attackNear = 0.4f;
    public float attackMid = 0.1f;
    public float attackFar = 0.05f;
}

public class MotorInputAi : MotorInput 
{
    /// <summary>
    /// Seconds spent below speed 3; CheckReset resets the racer once this passes resetTime.
    /// </summary>
    private float resetTimer;
    private Vector3 lastPosition;
    private float resetTime = 2;
    /// <summary>
    /// These defaults are overwritten by ApplyAttribute from Start on.
    /// </summary>
    private float attackNear = 0.4f;
    private float attackMid = 0.1f;
    private float attackFar = 0.05f;

    /// <summary>
    /// Set by OnSpawn, which must run before Start reads it.
    /// </summary>
    [NonSerialized]
    public AIMotorAttributeAll motorAttributeAll;
    private Ray leftRay;
    private Ray rightRay;
    private Ray forwardRay;
    public LayerMask obstacleLayer;
    /// <summary>
    /// Per-racer value in [0.1, 1.1), set in Start; it shifts the steering target and spaces out
    /// attack checks.
    /// </summary>
    private float randomOffset;
	
	private void Start () 
    {
        // This Start hides the base one, so the base setup is called explicitly before anything
        // here.
        base.Start();
        isPlayer = false;
	    
        ApplyAttribute(this.motorAttributeAll.afterPlayerAttribute);

        GameStaticData.ais.Add(this);

        randomOffset = UnityEngine.Random.value + 0.1f;
	}
    
    public void OnSpawn(int aiIndex)
    {
        index = aiIndex;
        // aiInfos is read at index - 1, and the AI's level picks the tuning prefab.
        motorAttributeAll = GameStaticData.motorInfo.aiLevelPrefab[GameData.selectedLevel.aiInfos[index - 1].aiLevel];
        weapon = GameData.selectedLevel.aiInfos[index - 1].weaponType;
    }
    
    private void OnEnable()
    {
        base.OnEnable();    
    }

    private void OnDisable()
    {
        base.OnDisable();
    }

	private void Update () 
    {
        base.Update();

        // In the guide scene the AI stays braked and idle.
        if (GameData.isInGuideScene)
        {
            Brake = true;
            Nitro = false;
            Vertical = 0;
            Horizontal = 0;
            return;
        }

        // Single-player modes drive only once the race has started, while multiplayer modes drive
        // in any state except Idle. A finished racer also brakes, and a pending crash reset is
        // cancelled.
        switch (GameData.selectedLevel.levelType)
        {
            case LevelType.Classic:
            case LevelType.Knockout:
            case LevelType.Fence:
            case LevelType.CompetitionClassic:
            case LevelType.CompetitionFence:
                if (GameStaticData.myRaceManager.raceState != RaceState.Started || rr.IsRacerFinished)
                {
                    Brake = true;
                    Nitro = false;
                    Vertical = 0;
                    Horizontal = 0;
                    if (IsInvoking("ResetAfterTime"))
                    {
                        CancelInvoke("ResetAfterTime");
                    }
                    return;
                }
                break;
            case LevelType.MultiplayerClassic:
            case LevelType.MultiplayerKnockout:
                if (GameStaticData.myRaceManager.raceState == RaceState.Idle || rr.IsRacerFinished)
                {
                    Brake = true;
                    Nitro = false;
                    Vertical = 0;
                    Horizontal = 0;
                    if (IsInvoking("ResetAfterTime"))
                    {
                        CancelInvoke("ResetAfterTime");
                    }
                    return;
                }
                break;
            default:
                break;
        }

        // Avoidance runs after waypoint steering, so its full lock replaces that steering on the
        // frames it fires; brake and nitro are chosen before it, from the waypoint steering.
        CheckPlayerPos();
        NavigateTowardsWaypoint();
        CheckBrakeAndShift();
        CheckAvoid();
        CheckReset();
        CheckAttack();

        if (GameData.selectedLevel.levelType == LevelType.MultiplayerClassic || GameData.selectedLevel.levelType == LevelType.MultiplayerKnockout)
        {
            // A chance of 1 in 5000 per frame per AI: a warning shows, the player gets the focus
            // effect and a missile is fired three seconds later.
            if (UnityEngine.Random.value < 0.0002f)
            {
                PlayExeMessage.instance.WarningTip(true);
                GameStaticData.inputPlayer.FocusEffect();
                StartCoroutine(DelayShootMissile());
            }

            // With the same small chance, the shield opens if it is not already active.
            if (UnityEngine.Random.value < 0.0002f && !shieldTrigger.gameObject.activeSelf)
            {
                shieldTrigger.Open(true);
            }
        }
    }

    IEnumerator DelayShootMissile()
    {
        yield return new WaitForSeconds(3);
        PlayExeMessage.instance.WarningTip(false);
        ShootMissile();
    }

    /// <summary>
    /// Runs every third frame. A sphere cast of radius 1.6 reaching 15 units ahead looks for an
    /// obstacle, then rays 40 degrees to each side measure free space up to 30 (counted as 100 when
    /// clear). The racer steers fully toward the side with more room, and ties steer right.
    /// </summary>
    private void CheckAvoid()
    {
        if (Time.frameCount % 3 != 0)
        {
            return;
        }

        leftRay = new Ray(transform.position, (Quaternion.Euler(0, -40, 0)) * transform.forward);
        rightRay = new Ray(transform.position, (Quaternion.Euler(0, 40, 0)) * transform.forward);
        forwardRay = new Ray(transform.position, transform.forward);

        RaycastHit hitForward;
        if (Physics.SphereCast(forwardRay, 1.6f, out hitForward, 15, obstacleLayer))
        {
            float leftDistance = 100;
            float rightDistance = 100;

            RaycastHit leftInfo;
            if (Physics.Raycast(leftRay, out leftInfo, 30, obstacleLayer))
            {
                leftDistance = leftInfo.distance;
            }

            RaycastHit rightInfo;
            if (Physics.Raycast(rightRay, out rightInfo, 30, obstacleLayer))
            {
                rightDistance = rightInfo.distance;
            }
           
            if (leftDistance > rightDistance)
            {
                Horizontal = -1;
            }
            else
            {
                Horizontal = 1;
            }
        }
    }

    /// <summary>
    /// A positive deltaDis means this AI has covered more race distance than the player: AI at 250
    /// and player at 235 give 15, which is above 10, so afterPlayerAttribute; within ±10
    /// nearPlayerAttribute is used.
    /// </summary>
    private void CheckPlayerPos()
    {
        float deltaDis = rr.RacerDetail.RacerDistance - GameStaticData.playerDetail.RacerDistance;

        if (deltaDis > 10)
        {
            ApplyAttribute(motorAttributeAll.afterPlayerAttribute);
        }
        else if (deltaDis < -10)
        {
            ApplyAttribute(motorAttributeAll.beforePlayerAttribute);
        }
        else
        {
            ApplyAttribute(motorAttributeAll.nearPlayerAttribute);
        }
    }
    
    /// <summary>
    /// Called every active frame, so it keeps rewriting the MotorControl values and attack chances.
    /// </summary>
    private void ApplyAttribute(AIMotorAttribute attribute)
    {
        control.normalTargetSpeed = attribute.speedTorque;
        control.nitroTargetSpeed = attribute.nitroTorque;
        control.brakeTorque = attribute.brakeTorque;

        control.maxSteerAngle = attribute.maxSteerAngle;

        attackFar = attribute.attackFar;
        attackMid = attribute.attackMid;
        attackNear = attribute.attackNear;
    }

    /// <summary>
    /// Aims at the current waypoint moved +5·randomOffset in world x and -5·randomOffset in z, at
    /// the racer's height. relative.x divided by its length, times 5, asks for about 1.0 when the
    /// target is just 12 degrees off; Lerp moves 20% of the way each frame and the setter clamps
    /// the result.
    /// </summary>
    private void NavigateTowardsWaypoint()
    {
        Transform targetTransform = ((GameObject)waypoints[currentWaypoint]).transform;
        Vector3 relative = transform.InverseTransformPoint(targetTransform.position.x + randomOffset * 5
            , transform.position.y, targetTransform.position.z - randomOffset * 5);

        Horizontal = Mathf.Lerp(Horizontal, relative.x / relative.magnitude * 5, 0.2f);

        Vertical = 1;
    }

    /// <summary>
    /// Brakes when |Horizontal| times speed is above 40 and speed is at least 20: full lock at
    /// speed 45 gives 45, so it brakes. When not braking, nitro is on for steering under 0.7; while
    /// braking, Nitro keeps its earlier value.
    /// </summary>
    private void CheckBrakeAndShift()
    {
        if (Mathf.Abs(Horizontal) * rigidbody.velocity.magnitude > 40)
        {
            if (rigidbody.velocity.magnitude < 20)
            {
                Brake = false;
            }
            else
            {
                Brake = true;
            }
        }
        else
        {
            Brake = false;
        }

        if (!Brake)
        {
            if (Mathf.Abs(Horizontal) < 0.7f)
            {
                Nitro = true;
            }
            else
            {
                Nitro = false;
            }
        }
    }

    /// <summary>
    /// After more than 2 seconds below speed 3 it triggers a manual reset and starts counting
    /// again; any faster frame clears the count.
    /// </summary>
    private void CheckReset()
    {
        if (rigidbody.velocity.magnitude < 3)
        {
            resetTimer += Time.deltaTime;
            if (resetTimer > resetTime)
            {
                resetTimer = 0;
                Reset(false);
            }
        }
        else
        {
            resetTimer = 0;
        }

    }

    /// <summary>
    /// Runs every (int)(randomOffset*100) frames, for example every 37 frames for 0.37, and always
    /// between 10 and 110. Under 50 units to the nearest other racer, player or AI, it rolls
    /// against attackNear (under 5), attackMid (under 20) or attackFar, and sends ATTACK on
    /// success.
    /// </summary>
    private void CheckAttack()
    {
        if (Time.frameCount % (int)(randomOffset * 100) != 0)
        {
            return;
        }

        float min = Vector3.Distance(transform.position, GameStaticData.player.transform.position);
        float dis = 0;
        for (int i = 0; i < GameStaticData.ais.Count; i++)
        {
             if (GameStaticData.ais[i] == this)
             {
                 continue;
             }
             dis = Vector3.Distance(transform.position, GameStaticData.ais[i].transform.position);
             min = dis < min ? dis : min;
        }

        float offset = 1;
        if (min < 50)
        {
            if (min < 5)
            {
                offset = attackNear;
            }
            else if (min < 20)
            {
                offset = attackMid;
            }
            else
            {
                offset = attackFar;
            }

            if (UnityEngine.Random.value < offset)
            {
                fsm.processEvent(MotorFSM.Event.ATTACK);
            }
        }
    }
    
    /// <summary>
    /// Draws the last avoidance rays at their cast lengths; they hold default values until
    /// CheckAvoid has run.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.color = Color.yellow;
        Gizmos.DrawRay(forwardRay.origin, forwardRay.direction * 15);
        Gizmos.DrawRay(leftRay.origin, leftRay.direction * 30);
        Gizmos.DrawRay(rightRay.origin, rightRay.direction * 30);
    }

    /// <summary>
    /// Collects every descendant named Missile_Pos, depth first, into missileStartPoint.
    /// </summary>
    [ContextMenu("find missile pos")]
    public void FindMissilePos()
    {
        List<Transform> list = new List<Transform>();
        FindChild(transform, list, "Missile_Pos");
        missileStartPoint = list.ToArray();
    }

    private void FindChild(Transform root, List<Transform> list, string name)
    {
        foreach (Transform t in root)
        {
            if (t.name == name)
            {
                list.Add(t);
            }
            FindChild(t, list, name);
        }
    }

    /// <summary>
    /// Stores the first ShieldTrigger found below this racer and deactivates it, or logs an error
    /// if there is none.
    /// </summary>
    [ContextMenu("find shiled trigger")]
    private void FindTrigger()
    {
        shieldTrigger = FindChild(transform);
        if (shieldTrigger != null)
        {
            shieldTrigger.gameObject.SetActive(false);
        }
        else
        {
            Debug.LogError("not found");
        }
    }

    /// <summary>
    /// Depth-first search that checks each child before going into it; root itself is not checked.
    /// </summary>
    private ShieldTrigger FindChild(Transform root)
    {
        Debug.Log(root);
        foreach (Transform t in root)
        {
            if (t.GetComponent<ShieldTrigger>())
            {
                Debug.Log("find!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
                return t.GetComponent<ShieldTrigger>();
            }

            ShieldTrigger tri = FindChild(t);
            if (tri != null)
            {
                return tri;
            }
        }

        return null;
    }
}
