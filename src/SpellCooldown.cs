/*
 * Animates a filled cooldown sprite from full to empty over the bound value, in seconds. The tween
 * component is destroyed when it finishes, so the next value adds a fresh one.
 */
using UnityEngine;
using Assets.Common.Extensions;
using ru.albevex.orbix.unils.extensions;

public class SpellCooldown : NguiNumericBinding
{
    private float cooldown;

    protected override void ApplyNewValue(double val)
    {
        cooldown = (float)val;
        // A zero value starts nothing.
        if (cooldown != 0)
        {
            StartTweener();
        }
    }

    private void StartTweener()
    {
        TweenFilledSprite tweener = gameObject.GetOrAddComponent<TweenFilledSprite>();
        tweener.from = 1f;
        tweener.to = 0f;
        tweener.duration = cooldown;
        tweener.AddOnFinished(() => {
            Destroy(tweener);
        });
        tweener.enabled = true;

        tweener.PlayForward();
    }
}
