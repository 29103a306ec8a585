/*
 * Each time the shop grid is enabled, its old items are destroyed and one item is added for each
 * pack that can still be bought and is not an AD pack. The new items are then sorted by name.
 */
using UnityEngine;
using UI;

/// <summary>
/// Fills the shop grid with one DynamicSpreeShow per pack on offer.
/// </summary>
public class GenerateDynamicSpreeItem : MonoBehaviour
{
    public static GenerateDynamicSpreeItem instance;

    public UIBetterGrid grid;
    public GameObject itemPrefab;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        foreach (Transform child in grid.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (DynamicSpreeData spree in DynamicSpreeController.instance.spreeDatas)
        {
            if ((spree.isBuyMore || !spree.hasBuy) && spree.costType != SpreeCostType.AD)
            {
                GameObject item = NGUITools.AddChild(grid.gameObject, itemPrefab);
                // The id is zero-padded to four digits (7 becomes 0007) so the grid's ordinal name
                // sort follows id order: 0012 sorts before 0103.
                item.name = spree.spreeId.ToString("D4");
                item.GetComponent<DynamicSpreeShow>().Data = spree;
            }
        }
        GridRepostion();
    }

    public void GridRepostion()
    {
        grid.SortAlphabetically();
    }
}
