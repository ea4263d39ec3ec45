/*
 * Shows the large info texture for the unit held by the root context's WindowInfoCard, reloading
 * it from Resources each time IconProperty changes and unsubscribing on destroy.
 */
using JetBrains.Annotations;
using UnityEngine;
using ru.albevex.orbix.unils.extensions;

[UsedImplicitly]
public class UnitBigIconBattleDecInformer : MonoBehaviour {
    public UITexture IconSprite;
    public float sacale = 1.2f;

    private void Start() {
        this.GetRootContext().WindowInfoCard.IconProperty.OnChange += IsUnitInfoPropertyOnOnChange;
        // Draws at once when a unit is already set, since the subscription only reacts to later
        // changes.
        if (this.GetRootContext().WindowInfoCard.Unit != null) {
            IsUnitInfoPropertyOnOnChange();
        }
    }

    private void OnDestroy() {
        this.GetRootContext().WindowInfoCard.IconProperty.OnChange -= IsUnitInfoPropertyOnOnChange;
    }

    private void IsUnitInfoPropertyOnOnChange() {
        var context = this.GetRootContext().WindowInfoCard;
        var path = "Textures/Info/" + context.Icon + "_info";
        if (IconSprite.mainTexture != null) {
            Resources.UnloadAsset(IconSprite.mainTexture);
            IconSprite.mainTexture = null;
        }

        IconSprite.mainTexture = Resources.Load(path) as Texture;
        IconSprite.MakePixelPerfect();
        // Scaled after MakePixelPerfect, so the factor applies to the texture's native pixel size.
        IconSprite.transform.localScale = IconSprite.transform.localScale * sacale;
    }
}
