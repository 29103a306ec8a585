using UnityEngine;

/// <summary>
/// The guide overlay: its children are the guide steps, named after their GuideType. The overlay
/// is open while this object is active.
/// </summary>
public class GuideExeMessage : MonoBehaviour
{
    public static GuideExeMessage instance;

    [HideInInspector]
    public GuideType currentGuide;

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    public void ShowGuide(GuideType type)
    {
        currentGuide = type;
        gameObject.SetActive(true);
        foreach (Transform step in transform)
        {
            step.gameObject.SetActive(step.name == type.ToString());
        }
    }

    /// <summary>
    /// Closes the overlay; in the guide race this also lets the race run on.
    /// </summary>
    public void CloseGuide()
    {
        gameObject.SetActive(false);
        GameData.isShowMenuGuide = false;
        if (GameData.isInGuideScene)
        {
            PlayExeMessage.instance.OnlyResumGame();
        }
    }
}
