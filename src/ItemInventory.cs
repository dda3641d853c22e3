/*
 * Inventory item asset holding a thumbnail sprite and a large sprite.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "INVENTORY_ITEM_X", menuName = "STAY - Inventory Item", order = 1030)]
public class ItemInventory : ScriptableObject {
    public Sprite thumbImage;
    public Sprite bigImage;
}
