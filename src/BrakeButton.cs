/*
 * Drives braking from press and release: a press starts braking, closing the guide first when in
 * the guide scene, and a release ends it.
 */
using UnityEngine;

public class BrakeButton : MonoBehaviour
{
    void OnDisable()
    {
        // Ends braking when the button is disabled as well, so braking stops even if no release
        // event arrives.
        PlayExeMessage.instance.EndBrakeMotor();
    }

    public void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            if (GameData.isInGuideScene)
            {
                GuideExeMessage.instance.CloseGuide();
            }
            PlayExeMessage.instance.StartBrakeMotor();

        }
        else
        {

            PlayExeMessage.instance.EndBrakeMotor();
        }
    }
}
