using UnityEngine;

/// <summary>
/// Root of the garage scene objects; hidden during a race and shown again on return.
/// </summary>
public class GarageManager : MonoBehaviour
{
    public static GarageManager instance;

    void Awake()
    {
        instance = this;
    }
}
