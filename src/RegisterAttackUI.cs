/*
 * Hands its cooldown label to the main menu controller when the object wakes.
 */
using UnityEngine;

public class RegisterAttackUI : MonoBehaviour {
    public UILabel colldownLbl;
	private MainMenuController mmController {
		get {
			return MainMenuController.Instance;
		}
	}

	void Awake () {
        mmController.cooldownAttackLbl = colldownLbl;
	}
}
