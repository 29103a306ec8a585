/*
 * Plays a card-flip reveal for a lottery item by chaining iTween tweens: each half-second step
 * names the next private method in "oncomplete", and iTween calls it on this object by message.
 * The sequence turns edge-on, swaps to PrizeBG, finishes the turn, slides to the panel centre,
 * turns edge-on again, swaps back to Prize, faces front, then slides home. When that slide
 * finishes, "AnimationFinished" is sent to ResetTagert. Start must run before StartLottery, since
 * it records the home x position the last slide returns to.
 */
using UnityEngine;

public class ItemLotteryAnimation : MonoBehaviour
{
    public UIPanel fatherUIPanel;
    public GameObject PrizeBG;
    public GameObject Prize;
    public GameObject ResetTagert;
    private float originPositonX;

    void Start()
    {
        originPositonX = transform.localPosition.x;
        PrizeBG.SetActive(false);
        Prize.SetActive(true);
    }

    public void StartLottery()
    {
        //左转
        iTween.RotateTo(gameObject, iTween.Hash("y", 90f, "islocal", true, "time", 0.5f, "oncomplete", "ChangeBG"));
    }

    private void ChangeBG()
    {
        PrizeBG.SetActive(true);
        Prize.SetActive(false);
        iTween.RotateTo(gameObject, iTween.Hash("y", 180f, "islocal", true, "time", 0.5f, "oncomplete", "MoveCenter"));
    }

    private void MoveCenter()
    {
        // Target x is half the panel's view width less 105; a 1280-wide view gives 640 - 105 = 535
        // in local space.
        iTween.MoveTo(gameObject, iTween.Hash("x", fatherUIPanel.GetViewSize().x / 2 - 105, "islocal", true, "time", 0.5f, "oncomplete", "ChangeBack"));
    }

    private void ChangeBack()
    {
        iTween.RotateTo(gameObject, iTween.Hash("y", 90f, "islocal", true, "time", 0.5f, "oncomplete", "ChangeForward"));
    }

    private void ChangeForward()
    {
        PrizeBG.SetActive(false);
        Prize.SetActive(true);
        iTween.RotateTo(gameObject, iTween.Hash("y", 0f, "islocal", true, "time", 0.5f, "oncomplete", "MoveBack"));
    }

    private void MoveBack()
    {
        iTween.MoveTo(gameObject, iTween.Hash("x", originPositonX, "islocal", true, "time", 0.5f, "oncompletetarget", ResetTagert, "oncomplete", "AnimationFinished"));
    }
}
