using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the dialogs as children named after their DialogType. A dialog opened over another keeps
/// the one below; closing the top one returns to it.
/// </summary>
public class DialogRootController : MonoBehaviour
{
    public static DialogRootController instance;

    private List<DialogType> opened = new List<DialogType>();

    void Awake()
    {
        instance = this;
    }

    public DialogType CurrentType()
    {
        return opened.Count > 0 ? opened[opened.Count - 1] : DialogType.None;
    }

    public void ShowDialog(DialogType type)
    {
        if (CurrentType() != type)
        {
            opened.Remove(type);
            opened.Add(type);
        }
        SetDialogActive(type, true);
        GameData.isShowDialog = true;
    }

    public void CloseDialog()
    {
        if (opened.Count == 0)
        {
            return;
        }
        SetDialogActive(CurrentType(), false);
        opened.RemoveAt(opened.Count - 1);
        GameData.isShowDialog = opened.Count > 0 && gameObject.activeSelf;
    }

    /// <summary>
    /// Shows or hides the whole dialog layer; open dialogs stay open underneath.
    /// </summary>
    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
        GameData.isShowDialog = isShow && opened.Count > 0;
    }

    private void SetDialogActive(DialogType type, bool active)
    {
        Transform dialog = transform.Find(type.ToString());
        if (dialog != null)
        {
            dialog.gameObject.SetActive(active);
        }
    }
}
