/*
 * A click shows the loading screen, then requests a replay of the connection controller's
 * BattleId. Both dependencies are injected in Start.
 */
using IoC;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.world.managers;
using UnityEngine;

public class PlayLastReplayBtn : MonoBehaviour
{
	[Inject] public IPvpConnectionController PvpConnectionController { protected get; set; }
	[Inject] public IGameManager GameManager { protected get; set; }
	void Start()
	{
		MonoInjection.Inject(this);
	}

	public void OnClick()
	{
		GameManager.ShowStartLoading(()=>
		{
			// BattleId is read when this callback runs, not at click time.
			PvpConnectionController.ReplayRequest(PvpConnectionController.BattleId);
		});
		
	}
}
