/*
 * Drives the account dialogs end to end: registering, logging out, logging in with a wrong and
 * then the right password, and logging in to an account whose password has 16 characters. The
 * theory checks that each form rule shows its tip and sends no request. Start replaces the
 * profile, builds the scene, steps the engine once and clears Interface.webItem. After that, a
 * null webItem can only mean the form made no request. Tests that reach the server open a
 * ServerFixture and wait with ServerFixture.Pump on the controller's isRequseting flag or on scene
 * state.
 */
using UI;
using UnityEngine;
using Xunit;

public class AccountTests
{
    /// <summary>
    /// Each dialog controller lives under the "Account" object, so it is found by its path below it
    /// and then by its component type.
    /// </summary>
    static T Dialog<T>(string name) where T : Component
    {
        return Scene.FindPath("Account/" + name).GetComponent<T>();
    }

    /// <summary>
    /// The order matters: allInfo is replaced before the scene is built, so it starts on an empty
    /// profile. webItem is cleared only after the first Step, so the null check in the theory sees
    /// nothing but what the submitted form did.
    /// </summary>
    static void Start()
    {
        UserAllInfo.allInfo = new UserAllInfo();
        Scene.Build();
        Engine.Step();
        Interface.webItem = null;
    }

    [Fact]
    public void RegisterThenLoginWithWrongAndRightPassword()
    {
        using var server = new ServerFixture();
        PlayerPrefs.DeleteAll();
        // A gold count is stored first so that the assert after registering can show that a
        // successful register removes GoldCount from PlayerPrefs.
        PlayerPrefs.SetInt("GoldCount", 500);
        Start();
        AccountLoginController account = AccountLoginController.instance;
        var login = Dialog<LoginDialogController>("loginDialog");
        login.ShowRegist();
        var regist = Dialog<RegistDialogController>("registDialog");
        regist.Account.value = "rider@example.com";
        regist.Password.value = regist.ConfirmPassword.value = "secret123";
        regist.Regist();
        // Pump's result is asserted, so the test fails if the register request never finishes
        // instead of hanging.
        Assert.True(ServerFixture.Pump(() => !account.isRequseting));
        Assert.True(account.registSuccessDialog.activeSelf);
        // What is kept in PlayerPrefs is the 16-character MD5 form of the password, not the typed
        // text.
        Assert.Equal(StringEncryption.GetMd5_16("secret123"), PlayerPrefs.GetString("Password"));
        Assert.False(PlayerPrefs.HasKey("GoldCount"));
        Assert.StartsWith("player", PlayerPrefs.GetString("UserName"));

        // Logging out empties the stored account and brings the quick-login button back on the
        // login dialog.
        account.DoLogout();
        Assert.Equal("", PlayerPrefs.GetString("Account"));
        Assert.True(login.goQuickLoginButton.activeSelf);
        login.Account.value = "rider@example.com";
        login.Password.value = "wrong123";
        login.Login();
        Assert.True(ServerFixture.Pump(() => !account.isRequseting));
        Assert.Equal("密码错误，请重新输入！", login.errorLabel.text);

        login.Password.value = "secret123";
        login.Login();
        WebItem sent = Interface.webItem;
        // A second Login while the first request is still pending makes no new request: webItem
        // stays the very same object.
        login.Login();
        Assert.Same(sent, Interface.webItem);
        // Success is seen as the MAIN menu becoming active; only then are the account saved and
        // the login dialog hidden.
        Assert.True(ServerFixture.Pump(() => Scene.FindPath("MenuRoot/MAIN").activeInHierarchy));
        Assert.Equal("rider@example.com", PlayerPrefs.GetString("Account"));
        Assert.False(login.gameObject.activeSelf);

        // the reset form takes a password of any length, so one of 16 typed characters is hashed too
        int? registered = null;
        // The account is created through Interface with the password already hashed, because the
        // register form refuses 16 characters (see the theory's fourth row). The wait ends only
        // once the callback has given 10000.
        Interface.RegistAccount("long@example.com", StringEncryption.GetMd5_16("abcdefghijklmnop"), code => registered = code);
        Assert.True(ServerFixture.Pump(() => registered == 10000));
        account.DoLogout();
        login.Account.value = "long@example.com";
        login.Password.value = "abcdefghijklmnop";
        // The login succeeds with the 16 typed characters, so login hashes the password the same
        // way before sending it.
        login.Login();
        Assert.True(ServerFixture.Pump(() => !account.isRequseting));
        Assert.Equal("long@example.com", PlayerPrefs.GetString("Account"));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Each row names the form to submit, the values typed and the tip expected. All three dialogs
    /// get the same values, and only the named form is submitted. Passwords of 5 and of 16
    /// characters both fail the register length rule. An account of a single space counts as empty
    /// on login.
    /// </summary>
    [Theory]
    [InlineData("regist", "", "secret123", "secret123", "邮箱账号或密码不能为空！")]
    [InlineData("regist", "rider@example", "secret123", "secret123", "邮箱账号格式错误，请重新填写！")]
    [InlineData("regist", "rider@example.com", "12345", "12345", "密码长度不符合要求！")]
    [InlineData("regist", "rider@example.com", "1234567890123456", "1234567890123456", "密码长度不符合要求！")]
    [InlineData("regist", "rider@example.com", "secret123", "secret124", "两次输入的密码不相同，请重新输入！")]
    [InlineData("login", " ", "secret123", "", "账号或密码不能为空！")]
    [InlineData("login", "rider", "secret123", "", "邮箱账号格式错误，请重新填写！")]
    [InlineData("code", "", "", "", "邮箱账号不能为空！")]
    [InlineData("code", "rider@", "", "", "邮箱账号格式错误，请重新输入！")]
    [InlineData("reset", "rider@example.com", "newpass1", "", "请完整输入以上内容！")]
    [InlineData("reset", "rider@", "newpass1", "newpass1", "邮箱账号格式错误，请重新输入！")]
    [InlineData("reset", "rider@example.com", "newpass1", "newpass2", "两次输入的密码不相同，请重新输入！")]
    public void FormRuleShowsItsTipAndSendsNothing(string form, string email, string password, string confirm, string tip)
    {
        PlayerPrefs.DeleteAll();
        Start();
        var regist = Dialog<RegistDialogController>("registDialog");
        var login = Dialog<LoginDialogController>("loginDialog");
        var forget = Dialog<ForgetPasswordDialogController>("forgetPasswordDialog");
        regist.Account.value = login.Account.value = forget.Account.value = email;
        regist.Password.value = login.Password.value = forget.Password.value = password;
        regist.ConfirmPassword.value = forget.PasswordConfirm.value = confirm;
        if (form == "regist") regist.Regist();
        if (form == "login") login.Login();
        if (form == "code") forget.GetVerificationCode();
        if (form == "reset") forget.ResetPassword();
        // The tip comes from the label of the submitted form: TipsLabel for register, errorLabel
        // for login, and the forget dialog's Tips for both the code and the reset rows.
        string shown = form == "regist" ? regist.TipsLabel.text : form == "login" ? login.errorLabel.text : forget.Tips.text;
        Assert.Equal(tip, shown);
        // A webItem that is still null, together with isRequseting still false, shows that the
        // rule stopped the form before any request was made.
        Assert.Null(Interface.webItem);
        Assert.False(AccountLoginController.instance.isRequseting);
    }
}
