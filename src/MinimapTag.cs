using UnityEngine;

/// <summary>
/// Puts a marker for this racer on the minimap and keeps it over the racer.
/// </summary>
public class MinimapTag : MonoBehaviour
{
    public GameObject tagPrefab;
    public Transform minimapRoot;
    [HideInInspector]
    public Transform tagInstance;

    void Start()
    {
        tagInstance = (Instantiate(tagPrefab) as GameObject).transform;
        tagInstance.parent = minimapRoot;
    }

    void Update()
    {
        tagInstance.position = transform.position;
    }
}
