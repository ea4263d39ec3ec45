/*
 * Rescales the shop's background, table and tabs after a planet finishes loading. The factor comes
 * from how far the UI root's manual height differs from its base height. OnInject subscribes to
 * the game manager's load event. The handler passes the base and current heights to
 * OnHeightChanged, which derives a factor and applies it through UpdateScale unless the background
 * already carries it.
 */
using UnityEngine;
using ru.albevex.orbix.world.managers;
using IoC;

public class ShopScale : MonoBehaviour , IInitialize {

    public UISprite FonSprite;
    public GameObject TableGO;
    public GameObject TabsGO;
    public UIPanel panel;
    public float DefoultFonHeight = 180;
    public float DefoultFonButtomPanel = 55;
    public float DefoultFonTopPanel = 128;
    public float defaulScreenHeight = 768f;
    private float scaleFactor1;
    public UIAnchor scrollAnche;

    [Inject]
    public IGameManager GameManager { get; set; }

    private void Start() {
        Inject();
    }

    private void Inject() {

    }

    void OnAfterPlanetLoaded() {

        OnHeightChanged(ManualHeightChanger.instance.baseManualHeight , ManualHeightChanger.instance.uiRoot.manualHeight);

    }

    void OnHeightChanged(int baseHeight , int newHeight) {

        float scaleFactor2 = 2f / baseHeight;

        float offset=newHeight - baseHeight;


        float myNewScreenHeight =baseHeight+offset/2f;

        float draworErrorCorrection = 2f / myNewScreenHeight;

        // Algebraically this equals (base + (new - base) / 2) / base, a value halfway between 1
        // and new/base. For example, base 768 and new 1024 give 896 / 768, about 1.167.
        scaleFactor1 =  scaleFactor2 / draworErrorCorrection;

        // Approximately tolerates float rounding, so repeated loads at the same height leave the
        // layout untouched.
        if (!Mathf.Approximately(FonSprite.transform.localScale.y, scaleFactor1))
        {

            // The scale is applied once before the scroll anchor is enabled and once after it.
            this.UpdateScale();

            scrollAnche.enabled = true;
            this.UpdateScale();
        }
        
    }

    private void UpdateScale()
    {

        if (FonSprite != null)
        {
            // Only the background's y scale changes; its x scale is kept as it is.
            FonSprite.transform.localScale = new Vector3(FonSprite.transform.localScale.x, scaleFactor1, 1);
        }
        if (TableGO != null)
        {
            TableGO.transform.localScale = new Vector3(scaleFactor1, scaleFactor1, 1);
        }
        if (TabsGO != null)
        {
            TabsGO.transform.localScale = new Vector3(scaleFactor1, scaleFactor1, 1);
        }
        if (panel != null)
        {
            // The cast truncates. At a factor of about 1.167, 55 gives 64 and 128 gives 149.
            panel.bottomAnchor.absolute = (int)(DefoultFonButtomPanel *scaleFactor1);
            panel.topAnchor.absolute = (int)(DefoultFonTopPanel *scaleFactor1);
        }
    }

    public void OnInject()
    {
        // The load-event subscription is made only here, so this component reacts to planet loads
        // only after OnInject has been called.
        GameManager.OnAfterPlanetLoaded += OnAfterPlanetLoaded;
    }
}
