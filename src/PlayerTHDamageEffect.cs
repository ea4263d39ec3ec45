/*
 * Plays the scale and colour tween effects each time the PvP attack context raises
 * OnPlayerTHDamage. It subscribes in Start and unsubscribes on destroy.
 */
using UnityEngine;
using Assets.Common.Extensions;
using ru.albevex.orbix.unils.extensions;
using Assets.GUI.src.ndata;

public class PlayerTHDamageEffect : MonoBehaviour
{
    public TweenScaleEffect tweenScaleEffect;
    public TweenColorEffect tweenColorEffect;

    void Start()
    {
        this.GetRootContext().AttackPVP.OnPlayerTHDamage += OnPlayerTHDamage;
    }

    private void OnPlayerTHDamage()
    {
        tweenScaleEffect.Play();
        tweenColorEffect.Play();
    }

    private void OnDestroy()
    {
       this.GetRootContext().AttackPVP.OnPlayerTHDamage -= OnPlayerTHDamage;
    }
}
