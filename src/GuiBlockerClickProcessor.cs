/*
 * While this component is enabled, a click or drag on it hides every resource detail and
 * deactivates the main menu's PopUpInfo object.
 */
using UnityEngine;
using ru.albevex.orbix.unils.extensions;

public class GuiBlockerClickProcessor:MonoBehaviour {
    
    private void Update() {
    }
    
    public GuiBlockerClickProcessor() {
    }
    
    public void OnClick() {
        // A disabled component ignores the click.
        if (!this.enabled) {
        } else {
            this.GetRootContext().HideAllResourceDetails();
            MainMenuController.Instance.PopUpInfo.SetActive(false);
        }
        return;
    }
    
    public void OnDrag(Vector2 delta) {
        if (!this.enabled) {
        } else {
            this.GetRootContext().HideAllResourceDetails();
            MainMenuController.Instance.PopUpInfo.SetActive(false);
        }
        return;
    }
}
