/*
 * Starts a PvP battle against the enemy profile currently being visited. On click, if the
 * controller allows attack mode, the menu returns to its root and the root Attack context is reset
 * through Init. The game manager then requests that battle, using the profile id as a string.
 * Injected properties are filled in Start, so OnClick relies on Start having run.
 */
using UnityEngine;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.managers;
using IoC;
using ru.albevex.orbix.unils.extensions;

public class AttacVisitBtnInfo : MonoBehaviour
{
    [Inject] public IGameManager GameManager { private get; set; }

    [Inject] public IAttackManager AttackManager { private get; set; }

    [Inject]
    public IEnemyProfileManager EnemyProfileManager { protected get; set; }
    
    #region properties
    protected MainMenuController mmController { get { return MainMenuController.Instance; } }
    #endregion

    void Start() {
        MonoInjection.Inject(this);
    }
    #region methods

    public virtual void OnClick()
    {
        if (mmController.AttackManager.CanLoadAttackMode())
        {
            mmController.BackToRoot();
            this.GetRootContext().Attack.Init();
            GameManager.RequestBattlePVPById(EnemyProfileManager.GetProfileId().ToString());
        }
    }

    #endregion
}
