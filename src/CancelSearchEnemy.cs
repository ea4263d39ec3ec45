/*
 * Forwards a click to the injected game manager's CancelSearchEnemy; injection happens in Start.
 */
using ru.albevex.orbix.world.managers;
using UnityEngine;
using IoC;

public class CancelSearchEnemy : MonoBehaviour
{
    [Inject]
    public IGameManager GameManager { protected get; set; }


	void Start()
    {
        MonoInjection.Inject(this);
    }

    #region methods

    public void OnClick ()
    {
        GameManager.CancelSearchEnemy();
    }

    #endregion
}
