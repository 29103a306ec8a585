using UnityEngine;

namespace UI
{
    /// <summary>
    /// Sends an NGUI click on this object to the account controller's logout.
    /// </summary>
    public class LogoutButton : MonoBehaviour
    {
        void OnClick()
        {
            AccountLoginController.instance.DoLogout();
        }
    }
}
