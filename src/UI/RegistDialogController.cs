using UnityEngine;

namespace UI
{
    /// <summary>
    /// Registers a new email account. It checks that all three fields are filled, that the email is
    /// valid, that the password is 6 to 15 characters long and that the two entries match, then
    /// sends the MD5-16 digest. On success it saves the login and shows the registration-success
    /// dialog. Like the other account dialogs, it does nothing while the shared isRequseting flag
    /// is set.
    /// </summary>
    public class RegistDialogController : MonoBehaviour
    {
        public UIInput Account;
        public UIInput Password;
        public UIInput ConfirmPassword;
        public UILabel TipsLabel;
        private string tempAccout;
        private string tempPassword;

        void OnEnable()
        {
            TipsLabel.text = "请输入对应的账号信息！";
        }

        public void Regist()
        {
            if (AccountLoginController.instance.isRequseting)
                return;
            if (UIInfo.IsStringEmpty(Account.value) || UIInfo.IsStringEmpty(Password.value) || UIInfo.IsStringEmpty(ConfirmPassword.value))
                TipsLabel.text = "邮箱账号或密码不能为空！";
            else if (!UIInfo.CheckEmail(Account.value))
                TipsLabel.text = "邮箱账号格式错误，请重新填写！";
            else if (Password.value.Length < 6 || Password.value.Length > 15)
                TipsLabel.text = "密码长度不符合要求！";
            else if (!Password.value.Equals(ConfirmPassword.value))
                TipsLabel.text = "两次输入的密码不相同，请重新输入！";
            else
            {
                TipsLabel.text = "正在注册账号...";
                AccountLoginController.instance.isRequseting = true;
                tempAccout = Account.value;
                // Only the digest is sent and saved, matching what the login dialog expects for a
                // stored password.
                tempPassword = StringEncryption.GetMd5_16(Password.value);
                Interface.RegistAccount(tempAccout, tempPassword, delegate(int code)
                {
                    switch (code)
                    {
                        case -1:
                            AccountLoginController.instance.ShowFirstEnterGameTip();
                            break;
                        case 10000:
                            GameData.isAutoLogin = true;
                            // Registering a different account from the saved one wipes all
                            // PlayerPrefs before the new login is stored.
                            if (!tempAccout.Equals(UserAllInfo.allInfo.account))
                                PlayerPrefs.DeleteAll();
                            UserAllInfo.allInfo.account = tempAccout;
                            UserAllInfo.allInfo.password = tempPassword;
                            AccountLoginController.instance.SetLoginInfo();
                            // Success does not log in directly; the success dialog's Login button
                            // does that.
                            AccountLoginController.instance.ShowRegistSuccessDialog();
                            break;
                        case 10003:
                            TipsLabel.text = "该邮箱账号已被注册，请重新输入！";
                            break;
                    }
                    // Cleared for every code, so unlisted results end silently with the
                    // "registering" tip still shown.
                    AccountLoginController.instance.isRequseting = false;
                });
            }
        }

        public void Cancel()
        {
            if (AccountLoginController.instance.isRequseting)
                return;
            AccountLoginController.instance.ShowLoginDialog();
        }
    }
}
