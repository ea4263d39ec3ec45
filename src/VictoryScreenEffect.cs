/*
 * Plays the end-of-battle screen when its bound visibility flag turns true, using the attack's
 * battle stats. Show starts the ship and window animations and defers the rest by one fixed time
 * step. _Show then uses the injected cooldown manager to schedule, in order: the result tune and
 * content, a counting damage percentage, the earned stars one by one, the ship opening, the damage
 * labels and finally the close button. All the delays build on startDelay and pacing.
 */
using ru.albevex.orbix.attack;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.managers;
using UnityEngine;

public class VictoryScreenEffect : NguiVisibilityBinding
{
    [IoC.Inject]
    public ISoundManager SoundManager { protected get; set; }
    [IoC.Inject]
    public IFreeCooldownManager CooldownManager { protected get; set; }

    public GameObject contentRoot;

    public CounterLabel damagePctLabel;

    public Transform damageLabelsRoot;

    public UISprite[] stars;

    public GameObject closeButton;

    public GameObject ship;

    public float startDelay;

    public float pacing;

    public override void Start()
    {
        base.Start();
        MonoInjection.Inject(this);
    }

    protected override void ApplyNewValue(bool newValue)
    {
        if (newValue)
        {
            // Stats are read from the root context's Attack section at the moment the flag becomes
            // true.
            Show(this.GetRootContext().Attack.AttackBattleStats);
        }
        else
        {
            contentRoot.SetActive(false);
        }
        base.ApplyNewValue(newValue);
    }

	public void Close()
	{
	}

    public void Show(IBattleStats stats)
    {
        ship.GetComponent<Animation>().Play("HideShep_Victory");
        // Rewinding the open clip lets ShowShip play it later from its start.
        ship.GetComponent<Animation>().Rewind("OpenShep_Victory");
        GetComponent<TweenWindow>().Tween();
        CooldownManager.AddCooldown(Time.fixedDeltaTime, null, () => {

            _Show(stats);

        }, 0, 1f);
    }

    private void ShowStar(UISprite star, float delay)
    {
        CooldownManager.AddCooldown(delay, null, () => {
            star.enabled = true;
            UITweener startAnim = star.GetComponent<UITweener>();
            startAnim.method = UITweener.Method.BounceIn;
            startAnim.ResetToBeginning();
            startAnim.PlayForward();
            ParticleSystem ps = star.transform.parent.gameObject.GetComponentInChildren<ParticleSystem>();
            if (ps != null)
            {
                ps.Play();
            }
        }, 0, 1f);
    }

    private void ShowShip(float delay)
    {
        CooldownManager.AddCooldown(delay, null, () =>
        {
            ship.GetComponent<Animation>().Play("OpenShep_Victory");
        }, 0, 1f);
    }

    private void _Show(IBattleStats stats)
    {
        gameObject.SetActive(true);

        float delay = 0;

        TweenAlpha alphaTween = GetComponent<TweenAlpha>();
        if (alphaTween != null)
        {
            // Content appears only after the window's alpha fade ends. The fade is first sampled
            // back to its starting state.
            delay = alphaTween.delay + alphaTween.duration;
            alphaTween.Sample(0f, false);
        }
        contentRoot.SetActive(false);
        DoSomething(delay, () => {
            SoundManager.PlayOnce(stats.Victory ? SoundTrigger.Victory_Tune : SoundTrigger.Defeat_Tune, true);
            contentRoot.SetActive(true);
        });

        damagePctLabel.SetValue(0, false);
        // Counts from 0 up to the damage fraction as a percentage; for example, 0.62 becomes 62.
        damagePctLabel.SetValue(stats.DamagePercent * 100, true);

        damageLabelsRoot.gameObject.SetActive(false);

        delay = startDelay;
        for (var i = 0; i < stars.Length; i++)
        {
            var star = stars[i];
            star.enabled = false;
            if (i < stats.Stars)
            {
                ShowStar(star, delay);
                // Only the first two shown stars push the delay further. With startDelay 0.5,
                // pacing 0.3 and three stars, the stars appear at 0.5, 0.8 and 1.1, the ship and
                // damage labels at 1.1, and the close button at 1.4. With no stars, the ship shows
                // at 0.5 and the close button at 0.8.
                if (i <= 1)
                {
                    delay += pacing;
                }
            }
        }

        ShowShip(delay);

        DoSomething(delay, () => {

            damageLabelsRoot.gameObject.SetActive(true);
            UITweener tweener = damageLabelsRoot.GetComponent<UITweener>();
            if (tweener != null)
            {
                tweener.ResetToBeginning();
                tweener.enabled = true;
            }
        });

        delay += pacing;

        closeButton.SetActive(false);
        DoSomething(delay, () => {
            closeButton.SetActive(true);
            UITweener tweener = closeButton.GetComponent<UITweener>();
            tweener.ResetToBeginning();
            tweener.enabled = true;
        });

    }

    private void DoSomething(float delay, System.Action something)
    {
        CooldownManager.AddCooldown(delay, null, something, 0, 1f);
    }
}
