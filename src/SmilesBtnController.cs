/*
 * Sends the smile chosen on this button to the PVP stream and hides the smile picker; dependencies
 * are injected in Start.
 */
using UnityEngine;
using ru.albevex.orbix.unils.extensions;


public class SmilesBtnController : MonoBehaviour
{
    [IoC.Inject]
    public ru.albevex.orbix.world.managers.IPvpStreamManager PvpStreamManager { private get; set; }
    [IoC.Inject]
    public ISpawnUnitManager SpawnUnitManager { get; set; }
    public SmileType smileType;
    private SmilesController sController
    {
        get { return SmilesController.Instance; }
    }

    private void OnClick()
    {
        // Schedules the smile 100 fixed-update ticks after the current spawn count.
        int fixedUpDates = SpawnUnitManager.FixedUpdateCount + 100;
        this.GetRootContext().AttackPVP.HideSmiles();
        PvpStreamManager.SendSpawnSmile((int)smileType, true, fixedUpDates, false);
    }

    public void Start()
    {
        MonoInjection.Inject(this);
    }
}
