/*
 * Drives the forgotten-password dialog: one request emails a verification code to the account, and
 * another resets the password with that code. Both check the fields first and report every outcome
 * through Tips. The reset sends and stores the MD5-16 digest rather than the typed password, then
 * logs in automatically. The shared AccountLoginController.instance.isRequseting flag blocks the
 * reset and Cancel while a request is in flight.
 */
using System;
using UnityEngine;

namespace UI
{
    public class ForgetPasswordDialogController : MonoBehaviour
    {
        /// <summary>
        /// True only while a code request is waiting for its reply; the callback clears it whatever
        /// the result, so this flag does not enforce the 60-second wait.
        /// </summary>
        private bool getCodeCD = false;
        /// <summary>
        /// Seconds left on the resend countdown; it is set back to 60 on each successful send.
        /// </summary>
        private int CDTime = 60;
        public UIInput Account, Password, PasswordConfirm, Code;
        public UILabel Tips, GetCodeButtonLabel;
        public UIButton GetCodeButton;
        private String tempAccout;
        private String tempPassword;

        void OnEnable()
        {
            Tips.text = "点击“获取”将向您注册邮箱中发送验证码！";
        }

        public void GetVerificationCode()
        {
            // Returns early while this dialog's code request or any shared login request is
            // pending, so a second tap sends nothing.
            if (getCodeCD || AccountLoginController.instance.isRequseting)
                return;
            if (UIInfo.IsStringEmpty(Account.value))
            {
                Tips.text = "邮箱账号不能为空！";
            }
            else if (!UIInfo.CheckEmail(Account.value))
            {
                Tips.text = "邮箱账号格式错误，请重新输入！";
            }
            else
            {
                getCodeCD = true;
                Tips.text = "正在请求验证码...";
                // Result codes without a case leave Tips showing "requesting" but still clear
                // getCodeCD.
                Interface.GetVerificationCode(Account.value, delegate (int code)
                {
                    switch (code)
                    {
                        case -1:
                            Tips.text = "发送失败，请检查网络是否正常！";
                            break;
                        case 10000:
                            Tips.text = "验证码已发送至您的注册邮箱，有效期60秒！";
                            CDTime = 60;
                            // Starts the countdown at once. Each tick decrements before it
                            // displays, so the first label shows 59.
                            InvokeRepeating("UpdateCDCode", 0, 1);//每1秒执行1次该命令
                            break;
                        case 10015:
                            Tips.text = "发送失败，请检查邮箱是否有效！";
                            break;
                        case 10017:
                            Tips.text = "该邮箱账号未注册，请重新输入！";
                            break;
                        case 10019:
                            AccountLoginController.instance.ShowBlockTip();
                            break;
                    }
                    getCodeCD = false;
                });
            }
        }

        //更新验证码超时时间
        public void UpdateCDCode()
        {
            //若超时时间减为0则停止调用
            CDTime--;
            // Trace from 60: the first call shows 59 and disables the button. The sixtieth call
            // brings CDTime to 0, re-enables the button, resets the label and stops the repeat.
            GetCodeButtonLabel.text = CDTime + "秒";
            GetCodeButton.isEnabled = false;
            if (CDTime <= 0)
            {
                GetCodeButton.isEnabled = true;
                GetCodeButtonLabel.text = "获取";
                CancelInvoke("UpdateCDCode");
            }
        }

        //重置密码
        public void ResetPassword()
        {
            if (AccountLoginController.instance.isRequseting)
                return;
            if (UIInfo.IsStringEmpty(Account.value) || UIInfo.IsStringEmpty(Password.value) || UIInfo.IsStringEmpty(PasswordConfirm.value))
            {
                Tips.text = "请完整输入以上内容！";
            }
            else if (!UIInfo.CheckEmail(Account.value))
            {
                Tips.text = "邮箱账号格式错误，请重新输入！";
            }
            else if (!Password.value.Equals(PasswordConfirm.value))
            {
                Tips.text = "两次输入的密码不相同，请重新输入！";
            }
            else
            {
                Tips.text = "正在重置密码...";
                // The shared flag is set before the call and cleared in the callback, which locks
                // the other login dialogs too.
                AccountLoginController.instance.isRequseting = true;
                tempAccout = Account.value;
                // The digest is what the server receives and what is saved as the stored password,
                // so the login dialog later treats a field equal to the saved value as already
                // hashed.
                tempPassword = StringEncryption.GetMd5_16(Password.value);
                Interface.UpdatePassword(tempAccout, tempPassword, Code.value, delegate(int code)
                {
                    switch (code)
                    {
                        case -1:
                            Tips.text = "密码重置失败，请检查网络是否正常！";
                            break;
                        case 10000:
                            Tips.text = "重置成功，正在登陆...";
                            // On success the new account and digest become the saved login, the
                            // dialogs are disabled, and the client login starts without further
                            // input.
                            GameData.isAutoLogin = true;
                            UserAllInfo.allInfo.account = tempAccout;
                            UserAllInfo.allInfo.password = tempPassword;
                            AccountLoginController.instance.SetLoginInfo();
                            AccountLoginController.instance.SetAllDisable();
                            Client.ClientLogin.instance.Login();
                            break;
                        case 10013:
                            Tips.text = "验证码错误，请重新输入！";
                            break;
                        case 10014:
                            Tips.text = "密码重置失败，请重新尝试或者联系客服！";
                            break;
                        case 10016:
                            Tips.text = "验证码无效，请重新获取！";
                            break;
                        case 10017:
                            Tips.text = "该邮箱账号未注册，请重新输入！";
                            break;
                        case 10019:
                            AccountLoginController.instance.ShowBlockTip();
                            break;
                    }
                    // The flag is cleared for every code, including ones with no case.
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
