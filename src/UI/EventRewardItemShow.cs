/*
 * Holds the icon sprite and count label for one shown reward.
 */
using UnityEngine;

namespace UI
{
    public class EventRewardItemShow : MonoBehaviour
    {
        public UISprite sprIcon;
        public UILabel labCount;
    }
}
