/*
 * Rewinds the tweener to its start on every enable, then plays it forward or leaves it stopped
 * depending on isStartPlay.
 */
using UnityEngine;

public class TweenReplay : MonoBehaviour
{
    public UITweener tweener;
    public bool isStartPlay = true;
    void OnEnable()
    {
        tweener.ResetToBeginning();
        if (isStartPlay)
        {
            tweener.PlayForward();
        }
        else
        {
            tweener.enabled = false;
        }
    }
}
