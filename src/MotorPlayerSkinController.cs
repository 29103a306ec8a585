using UnityEngine;

/// <summary>
/// The rider on a bike: plays the animation of the bike's state, hides the rider on a crash and
/// brings it back on reborn. An attack swing lasts attackTime and hurts the nearest rider within
/// reach on its side (a knock for the player's swing, damage when the player is hit); a hurt
/// lasts hurtTime.
/// </summary>
public class MotorPlayerSkinController : MonoBehaviour
{
    public MotorPlayer player;
    public float attackTime = 0.5f;
    public float hurtTime = 1f;
    public float reach = 5f;
    [HideInInspector]
    public bool attackLeft;
    [HideInInspector]
    public bool hurtLeft;
    [HideInInspector]
    public MotorFSM.State currentAnimation = MotorFSM.State.Stand;
    [HideInInspector]
    public MotorFSM.State lastAnimation = MotorFSM.State.Stand;

    public void PlayAnimation(MotorFSM.State state, MotorFSM.State lastState)
    {
        currentAnimation = state;
        lastAnimation = lastState;
        if (state == MotorFSM.State.Attack)
        {
            player.ShowWeapon(true, attackLeft);
            Invoke("EndAttack", attackTime);
        }
        else if (state == MotorFSM.State.Hurt)
        {
            Invoke("EndHurt", hurtTime);
        }
    }

    void EndAttack()
    {
        MotorInput self = transform.root.GetComponent<MotorInput>();
        foreach (Collider c in Physics.OverlapSphere(self.transform.position, reach, self.attackSetting.attackLayer))
        {
            MotorInput other = c.GetComponent<MotorInput>();
            bool left = self.transform.InverseTransformPoint(c.transform.position).x < 0;
            if (other == self || left != attackLeft)
            {
                continue;
            }
            other.playerSkin.hurtLeft = !left;
            other.fsm.processEvent(MotorFSM.Event.HURT);
            if (other.fsm.currentState() == MotorFSM.State.Hurt && self.isPlayer)
            {
                PlayExeMessage.instance.CollectKnocked();
            }
            else if (other.fsm.currentState() == MotorFSM.State.Hurt && other.isPlayer)
            {
                PlayExeMessage.instance.CollectDamage();
            }
            break;
        }
        self.fsm.processEvent(MotorFSM.Event.END_ATTACK);
        if (self.isPlayer)
        {
            PlayExeMessage.instance.RecoverKnocked();
        }
    }

    void EndHurt()
    {
        MotorInput self = transform.root.GetComponent<MotorInput>();
        self.fsm.processEvent(MotorFSM.Event.END_HURT);
        if (self.isPlayer)
        {
            PlayExeMessage.instance.RecoverDamage();
        }
    }

    public void Crash()
    {
        currentAnimation = MotorFSM.State.Crash;
        player.ShowWeapon(false, attackLeft);
        player.gameObject.SetActive(false);
    }

    public void Reborn()
    {
        player.gameObject.SetActive(true);
        currentAnimation = MotorFSM.State.Stand;
    }
}

/// <summary>
/// The rider model, holding a weapon on either side.
/// </summary>
public class MotorPlayer : MonoBehaviour
{
    public GameObject leftWeapon;
    public GameObject rightWeapon;

    public void ShowWeapon(bool isShow, bool isLeft)
    {
        leftWeapon.SetActive(isShow && isLeft);
        rightWeapon.SetActive(isShow && !isLeft);
    }
}
