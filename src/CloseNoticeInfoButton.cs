/*
 * Closes the current dialog on click.
 */
using UnityEngine;

public class CloseNoticeInfoButton : MonoBehaviour
{
    void OnClick()
    {
        DialogRootController.instance.CloseDialog();
    }
}
