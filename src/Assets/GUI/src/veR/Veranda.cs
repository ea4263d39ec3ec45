namespace Assets.GUI.src.veR
{
    /// <summary>
    /// Product kinds of the edit-mode shop pages. ShopPageContext casts these to ShopContext.ProductType, so the values
    /// are those of its members; PRIORITY_TARGET_3 has no shop product and gets an empty page.
    /// </summary>
    public class Veranda
    {
        public class Product
        {
            public enum Type
            {
                FRONT_DECORATIONS = (int)ShopContext.ProductType.FrontDecorations,
                BACK_DECORATIONS = (int)ShopContext.ProductType.BackDecorations,
                OBSTACLES = (int)ShopContext.ProductType.Obstacles,
                TERRAIN_TYPES = (int)ShopContext.ProductType.TerrainType,
                FORM_W1 = (int)ShopContext.ProductType.TerrainForm,
                PRIORITY_TARGET_3 = FORM_W1 + 1
            }
        }
    }
}
