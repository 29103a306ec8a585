using UnityEngine;

/// <summary>
/// Switches between the loading screen, the account dialogs and the tips shown before the game
/// starts, and keeps the account in the local store.
/// </summary>
public class AccountLoginController : MonoBehaviour
{
    public static AccountLoginController instance;

    public GameObject loading;
    public GameObject loginDialog;
    public GameObject registDialog;
    public GameObject forgetPasswordDialog;
    public GameObject registSuccessDialog;
    // Tip for a blocked account; its button quits the game (ClientLogin.QuitGame).
    public GameObject blockTip;
    // Tip for a first entry without a network; its buttons play offline (ClientLogin.DoLoginFail)
    // or quit.
    public GameObject firstEnterGameTip;

    [HideInInspector]
    public bool isRequseting;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        UserAllInfo.allInfo.account = CommonUtil.GetDataString("Account", string.Empty);
        UserAllInfo.allInfo.password = CommonUtil.GetDataString("Password", string.Empty);
        ShowLoginDialog();
    }

    public void SetLoginInfo()
    {
        CommonUtil.SetDataString("Account", UserAllInfo.allInfo.account, true);
        CommonUtil.SetDataString("Password", UserAllInfo.allInfo.password, true);
    }

    public void DoLogout()
    {
        GameData.isAutoLogin = false;
        UserAllInfo.allInfo.account = string.Empty;
        UserAllInfo.allInfo.password = string.Empty;
        SetLoginInfo();
        MenuRootController.instance.ClearMenu();
        ShowLoginDialog();
    }

    public void SetAllDisable()
    {
        loading.SetActive(false);
        loginDialog.SetActive(false);
        registDialog.SetActive(false);
        forgetPasswordDialog.SetActive(false);
        registSuccessDialog.SetActive(false);
        blockTip.SetActive(false);
        firstEnterGameTip.SetActive(false);
    }

    public void ShowLoading(bool isShow)
    {
        SetAllDisable();
        loading.SetActive(isShow);
    }

    public void ShowLoginDialog()
    {
        ShowOnly(loginDialog);
    }

    public void ShowRegistDialog()
    {
        ShowOnly(registDialog);
    }

    public void ShowForgetPasswordDialog()
    {
        ShowOnly(forgetPasswordDialog);
    }

    public void ShowRegistSuccessDialog()
    {
        ShowOnly(registSuccessDialog);
    }

    public void ShowBlockTip()
    {
        ShowOnly(blockTip);
    }

    public void ShowFirstEnterGameTip()
    {
        ShowOnly(firstEnterGameTip);
    }

    private void ShowOnly(GameObject target)
    {
        SetAllDisable();
        target.SetActive(true);
    }
}
