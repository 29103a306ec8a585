using UnityEngine;

namespace UI
{
    /// <summary>
    /// Starts the client login after registration, disabling the account dialogs first.
    /// </summary>
    public class RegistSuccessDialog : MonoBehaviour
    {
        public void Login()
        {
            AccountLoginController.instance.SetAllDisable();
            Client.ClientLogin.instance.Login();
        }
    }
}
