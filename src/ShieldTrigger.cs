using UnityEngine;

/// <summary>
/// A racer's shield: open for timer seconds, then it closes itself.
/// </summary>
public class ShieldTrigger : MonoBehaviour
{
    [HideInInspector]
    public int timer = 20;

    public void Open(bool isOpen)
    {
        gameObject.SetActive(isOpen);
        CancelInvoke("Close");
        if (isOpen)
        {
            Invoke("Close", timer);
        }
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }
}
