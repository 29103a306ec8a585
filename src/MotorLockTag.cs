using UnityEngine;

/// <summary>
/// The lock shown on a locked motor; after a purchase it plays the unlock animation and then
/// hands back to the buy button.
/// </summary>
public class MotorLockTag : MonoBehaviour
{
    public BuyMotorButton buyMotorButton;
    public float unLockTime = 1f;

    public void ShowUnLockAnimation()
    {
        gameObject.SetActive(true);
        iTween.PunchScale(gameObject, iTween.Hash("amount", Vector3.one, "time", unLockTime));
        Invoke("UnLockEnd", unLockTime);
    }

    private void UnLockEnd()
    {
        gameObject.SetActive(false);
        buyMotorButton.EndAnimation();
    }
}
