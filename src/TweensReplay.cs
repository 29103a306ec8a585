/*
 * On every enable, replaces the array with all UITweeners on this object and replays each from its
 * start.
 */
using UnityEngine;

public class TweensReplay : MonoBehaviour
{
    public UITweener[] tweeners;
    void OnEnable()
    {
        tweeners = gameObject.GetComponents<UITweener>();
        for (int i = 0; i < tweeners.Length; i++)
        {
            tweeners[i].ResetToBeginning();
            tweeners[i].PlayForward();
        }
    }
}
