/*
 * Shows the large info texture for the shop's current unit whenever ShopUnits.IsUnitInfoProperty
 * changes, loading it from Resources by the unit's icon name, and unloads it again when the object
 * is disabled.
 */
using JetBrains.Annotations;
using UnityEngine;

using ru.albevex.orbix.unils.extensions;

[UsedImplicitly]
public class UnitBigIconInformer : MonoBehaviour {
    public UITexture IconSprite;

    private void Start() {
        this.GetRootContext().ShopUnits.IsUnitInfoProperty.OnChange += IsUnitInfoPropertyOnOnChange;
    }

    private void OnDestroy() {
        this.GetRootContext().ShopUnits.IsUnitInfoProperty.OnChange -= IsUnitInfoPropertyOnOnChange;
    }

    private void IsUnitInfoPropertyOnOnChange() {
        // Reads the unit that ShopUnitWindowContext.OpenUnitInfo assigns to CurrentUnit before it
        // switches IsUnitInfo on.
        string path ="Textures/Info/"  + this.GetRootContext().ShopUnits.CurrentUnit.Unit.Icon + "_info";
        if (IconSprite.mainTexture != null) {
            Resources.UnloadAsset(IconSprite.mainTexture);
            IconSprite.mainTexture = null ;
        }

        IconSprite.mainTexture = Resources.Load(path) as Texture;
        IconSprite.MakePixelPerfect();
        IconSprite.transform.localScale = IconSprite.transform.localScale*1.2f;
    }

    /// <summary>
    /// Unloading on disable frees the texture while the window is hidden; the next property change
    /// loads it again.
    /// </summary>
    private void OnDisable() {
        if (IconSprite.mainTexture != null) {
            Resources.UnloadAsset(IconSprite.mainTexture);
            IconSprite.mainTexture = null;    
        }
    }
}
