/*
 *  Description: 版本信息
 */

using UnityEngine;

namespace UI
{
    public class AboutInfo : MonoBehaviour
    {

        public UILabel labVersion;
        public UILabel labName;

        void Start()
        {
            // Both labels are set only in Start, so they keep the values read when the object
            // first started.
            labVersion.text = BillingManager.VersionCode();
            labName.text = BillingManager.TitleName();
        }

    }
}
