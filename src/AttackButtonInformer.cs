/*
 * Opens the battle-cards window when attack mode may be loaded. The check goes through the
 * controller's AttackManager, and the injected property is filled in Start.
 */
using UnityEngine;
using ru.albevex.orbix.attack;
using IoC;

public class AttackButtonInformer : MonoBehaviour
{
    [Inject]
    public IAttackManager AttackManager { get; set; }
	
	void Start()
    {
        MonoInjection.Inject(this);
	}

    protected MainMenuController mmController { get { return MainMenuController.Instance; } }

    public virtual void OnClick()
    {
        if (mmController.AttackManager.CanLoadAttackMode())
        {
            mmController.ChangeState(MainMenuState.WindowBattleCards, true, true);
        }
    }
}
