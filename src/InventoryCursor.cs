/*
 * Holds four fixed anchored positions and an InventoryController reference; Update only calls the
 * base update.
 */
using UnityEngine;

public class InventoryCursor : TimeScaleIndependentUpdate
{
    public InventoryController inventoryController;
 
    private Vector2 posActive = new Vector2(96f, -196f);
    private Vector2 posPassive = new Vector2(96f, -516f);
    private Vector2 posEquip = new Vector2(96f, -804f);
    private Vector2 posInventory = new Vector2(736f, -108f);

    protected override void Update()
    {
        base.Update();

    }
}
