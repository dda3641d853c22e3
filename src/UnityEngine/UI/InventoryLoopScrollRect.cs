using UnityEngine;

namespace UnityEngine.UI
{
    /// <summary>
    /// The inventory's loop scroll list: a LoopScrollRect whose owner raises totalCount as an item
    /// arrives and adds that item's cell at the end (InventoryController).
    /// </summary>
    public abstract class InventoryLoopScrollRect : LoopScrollRect
    {
        public void AddNewItemAtEnd()
        {
            NewItemAtEnd();
        }
    }
}
