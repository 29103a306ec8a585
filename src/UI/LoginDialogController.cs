/*
 * Handles the account login dialog with email login, quick login and links to the register and
 * forgot-password dialogs. On enable it fills both fields from the saved account and password, and
 * shows only the single login button when an account is saved. Every action is ignored while the
 * shared isRequseting flag is set. Each request sets that flag and its callback clears it.
 */
using System;
using UnityEngine;

namespace UI
{
    public class LoginDialogController : MonoBehaviour
    {
        public GameObject goQuickLoginButton, goLoginButton, goOnlyLoginButton;
        public UIInput Account, Password;
        public UILabel errorLabel;
        private String tempAccout;
        private String tempPassword;

        void OnEnable()
        {
            Account.value = UserAllInfo.allInfo.account;
            Password.value = UserAllInfo.allInfo.password;
            errorLabel.text = string.Empty;
            // A saved account hides the quick-login and normal buttons and shows the lone login
            // button; with no saved account it is the other way round.
            if (!string.IsNullOrEmpty(UserAllInfo.allInfo.account))
            {
                goQuickLoginButton.SetActive(false);
                goLoginButton.SetActive(false);
                goOnlyLoginButton.SetActive(true);
            }
            else
            {
                goQuickLoginButton.SetActive(true);
                goLoginButton.SetActive(true);
                goOnlyLoginButton.SetActive(false);
            }
        }

        public void Login()
        { 
            if (AccountLoginController.instance.isRequseting)
                return;
            if (UIInfo.IsStringEmpty(Account.value) || UIInfo.IsStringEmpty(Password.value))
                errorLabel.text = "账号或密码不能为空！";
            else if (!UIInfo.CheckEmail(Account.value))
                errorLabel.text = "邮箱账号格式错误，请重新填写！";
            else
            {
                errorLabel.text = "正在登陆...";
                AccountLoginController.instance.isRequseting = true;
                // Spaces are removed from the account before it is sent and saved.
                tempAccout = Account.value.Replace(" ", string.Empty);
                // The saved password is already an MD5-16 digest, so an unchanged field is sent as
                // is, without spaces. Any other text is treated as a new plain password and hashed
                // after its spaces are removed.
                tempPassword = Password.value.Equals(UserAllInfo.allInfo.password) ? Password.value.Replace(" ", string.Empty) : StringEncryption.GetMd5_16(Password.value.Replace(" ", string.Empty));
                Interface.LoginAccount(tempAccout, tempPassword, delegate(int code)
                {
                    switch (code)
                    {
                        case -1:
                            // A code of -1 shows the first-entry tip rather than an error label.
                            AccountLoginController.instance.ShowFirstEnterGameTip();
                            break;
                        case 10003:
                            AccountLoginController.instance.SetAllDisable();
                            GameData.isAutoLogin = true;
                            // On success the account and the sent digest replace the saved login
                            // before the client login starts.
                            UserAllInfo.allInfo.account = tempAccout;
                            UserAllInfo.allInfo.password = tempPassword;
                            AccountLoginController.instance.SetLoginInfo();
                            AccountLoginController.instance.SetAllDisable();
                            Client.ClientLogin.instance.Login();
                            break;
                        case 10010:
                            errorLabel.text = "该邮箱未注册，请重新输入！";
                            break;
                        case 10011:
                            errorLabel.text = "密码错误，请重新输入！";
                            break;
                        case 10019:
                            AccountLoginController.instance.ShowBlockTip();
                            break;
                    }
                    AccountLoginController.instance.isRequseting = false;
                });
            }
        }

        public void QuicklyLogin()
        {
            if (AccountLoginController.instance.isRequseting)
                return;
            errorLabel.text = "正在登陆...";
            AccountLoginController.instance.isRequseting = true;
            // Quick login sends only the saved username. Any result other than 10019 or an offline
            // -1 still goes on to the client login.
            Interface.QuickLoginAccount(UserAllInfo.allInfo.username, delegate(int code)
                {
                    switch (code)
                    {
                        case -1:
                            // A -1 with the network up still proceeds to login; only a -1 with no
                            // connection stops at the first-entry tip.
                            if (!Interface.isNetworkConnected())
                                AccountLoginController.instance.ShowFirstEnterGameTip();
                            else
                            {
                                AccountLoginController.instance.SetAllDisable();
                                Client.ClientLogin.instance.Login();
                            }
                            break;
                        case 10019:
                            AccountLoginController.instance.ShowBlockTip();
                            break;
                        default:
                            AccountLoginController.instance.SetAllDisable();
                            Client.ClientLogin.instance.Login();
                            break;
                    }
                    AccountLoginController.instance.isRequseting = false;
                });
        }

        public void ShowRegist()
        {
            if (AccountLoginController.instance.isRequseting)
                return;
            AccountLoginController.instance.ShowRegistDialog();
        }

        public void ShowForgetPasswordDialog()
        {
            if (AccountLoginController.instance.isRequseting)
                return;
            AccountLoginController.instance.ShowForgetPasswordDialog();
        }
    }
}
