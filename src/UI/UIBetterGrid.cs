using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out the active children in rows of maxPerLine cells (one column when 0).
/// </summary>
public class UIBetterGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    public void SortAlphabetically()
    {
        List<Transform> items = ActiveChildren();
        items.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        Reposition(items);
    }

    /// <summary>
    /// Keeps the order the children already have on screen, left to right and top to bottom.
    /// </summary>
    public void SortBasedOnScrollMovement()
    {
        List<Transform> items = ActiveChildren();
        items.Sort((a, b) => a.localPosition.y != b.localPosition.y ? b.localPosition.y.CompareTo(a.localPosition.y) : a.localPosition.x.CompareTo(b.localPosition.x));
        Reposition(items);
    }

    private List<Transform> ActiveChildren()
    {
        List<Transform> items = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                items.Add(child);
            }
        }
        return items;
    }

    private void Reposition(List<Transform> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            int x = maxPerLine > 0 ? i % maxPerLine : 0;
            int y = maxPerLine > 0 ? i / maxPerLine : i;
            items[i].localPosition = new Vector3(x * cellWidth, -y * cellHeight, 0f);
        }
    }
}
