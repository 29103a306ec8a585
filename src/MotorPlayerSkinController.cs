using UnityEngine;

/// <summary>
/// The rider on a bike: plays the animation of the bike's state, hides the rider on a crash and
/// brings it back on reborn.
/// </summary>
public class MotorPlayerSkinController : MonoBehaviour
{
    public MotorPlayer player;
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
