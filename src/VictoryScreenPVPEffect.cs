/*
 * Plays the PVP end-of-battle screen when its bound flag turns true. After the window's alpha
 * fade, it plays the result tune and a screen animation, counts up both sides' damage percentages
 * and reveals each side's earned stars in parallel staggered sequences. The stars and damage
 * figures come from the AttackPVP context captured in Start, so Start must run before the flag
 * turns true. Delays for the content use coroutines that wait in scaled time, which is why the
 * time scale is forced to 1 while the screen is showing.
 */
using System.Collections;
using Assets.Common.Extensions;
using Assets.GUI.src.ndata;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.managers;
using UnityEngine;

public class VictoryScreenPVPEffect : NguiVisibilityBinding
{
    [IoC.Inject]
    public ISoundManager SoundManager { protected get; set; }
    [IoC.Inject]
    public IFreeCooldownManager CooldownManager { protected get; set; }


    public float startDelay;

    public float pacing;

    AttackPVPContext context;

    public GameObject contentRoot;


    public UISprite[] starsEnemy;
    public UISprite[] starsPlayer;
    public Animation anim;

    public CounterLabel damagePctEnemy;

    public CounterLabel damagePctPlayer;

    private bool isShow;

    public override void Start()
    {
        base.Start();
        MonoInjection.Inject(this);
        context = RootModel.instance.rootContext.AttackPVP;
    }

    protected override void ApplyNewValue(bool newValue)
    {
        isShow = false;

        if (newValue)
        {
            Show(this.GetRootContext().Attack.AttackBattleStats);

        }
        else
        {
            contentRoot.SetActive(false);
        }

        base.ApplyNewValue(newValue);

        // Stars are disabled after Show has scheduled them. The timers re-enable the earned ones
        // once their delays pass.
        foreach (var v in starsEnemy)
        {
            v.enabled = false;
        }
        foreach (var v in starsPlayer)
        {
            v.enabled = false;
        }

    }

    public void Show(IBattleStats stats)
    {
        isShow = true;
        Time.timeScale = 1f;
        GetComponent<TweenWindow>().Tween();
        float delay = 0;

        TweenAlpha alphaTween = GetComponent<TweenAlpha>();
        if (alphaTween != null)
        {
            delay = alphaTween.delay + alphaTween.duration;
            alphaTween.Sample(0f, false);
        }
        contentRoot.SetActive(false);
        DoSomething(delay, () => {
            SoundManager.PlayOnce(stats.Victory ? SoundTrigger.Victory_Tune : SoundTrigger.Defeat_Tune, true);
            contentRoot.SetActive(true);
            anim.Play("VictoryScrenPVP");
        });

        damagePctEnemy.SetValue(0, false);
        // The enemy counter goes to (1 − PlayerTHLifePCT) × 100, so 0.25 remaining gives 75. The
        // player counter mirrors this with EnemyTHLifePCT.
        damagePctEnemy.SetValue((1 - context.PlayerTHLifePCT) * 100, true);

        damagePctPlayer.SetValue(0, false);
        damagePctPlayer.SetValue((1 - context.EnemyTHLifePCT) * 100, true);

        delay = startDelay;
        for (var i = 0; i < starsEnemy.Length; i++)
        {
            var star = starsEnemy[i];
            star.enabled = false;
            if (i < context.EnemyStars)
            {
                ShowStar(star, delay);
                if (i <= 1)
                {
                    delay += pacing;
                }
            }

        }
        // The player sequence restarts from startDelay, so both sides' stars appear side by side.
        // As in the single-player screen, only the first two shown stars add pacing.
        delay = startDelay;
        for (var i = 0; i < starsPlayer.Length; i++)
        {

            var star = starsPlayer[i];
            star.enabled = false;
            if (i < context.PlayerStars)
            {
                ShowStar(star, delay);
                if (i <= 1)
                {
                    delay += pacing;
                }
            }
        }

    }

    private void ShowStar(UISprite star, float delay)
    {
        CooldownManager.AddCooldown(delay, null, () =>
        {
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

    private void DoSomething(float delay, System.Action something)
    {
        // Runs on the main menu controller, so the wait follows that object's lifetime instead of
        // this screen's.
        MainMenuController.Instance.StartCoroutine(test(delay, something));
    }
    IEnumerator test(float delay, System.Action something)
    {
        Time.timeScale = 1f;
        // WaitForSeconds counts scaled time, so a time scale other than 1 would stretch or shorten
        // the delay.
        yield return new WaitForSeconds(delay);
        something.TryCall();
    }
    protected override void Update()
    {
        base.Update();
        if (isShow)
            Time.timeScale = 1f;
    }
}
