/*
 * Reuses ShopScroll, except that its data comes from the root context's EditModeShop.
 */
using UnityEngine;
using ru.albevex.orbix.unils.extensions;

public class EditModeShopScroll:ShopScroll {
    
    public EditModeShopScroll() {
    }
    
    protected override ShopContext GetShopContext() {
        return this.GetRootContext().EditModeShop;
    }
}
