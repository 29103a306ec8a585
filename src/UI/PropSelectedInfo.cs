using UnityEngine;

/// <summary>
/// The props on offer before a race, set in the inspector in prop order.
/// </summary>
public class PropSelectedInfo : MonoBehaviour
{
    public static PropSelectedInfo instance;

    public PropData[] propDatas;

    void Awake()
    {
        instance = this;
    }
}
