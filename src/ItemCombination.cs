using UnityEngine;

/// <summary>
/// Recipe: two ingredient types, matched in either order, and the types it produces.
/// </summary>
public class ItemCombination
{
    public string itemId1;
    public string itemId2;
    public string[] result;

    public ItemCombination(string id1, string id2, string[] res)
    {
        itemId1 = id1;
        itemId2 = id2;
        result = res;
    }
}
