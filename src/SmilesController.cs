/*
 * Shows short emote smiles above the player or the enemy, one per side at a time. For each smile
 * type, ShowSmile picks either an animated sprite with a sound or a localized text bubble. It
 * shows that element and registers a timer with the injected cooldown manager, whose end callback
 * hides it again. The last timer for each side is kept, so a new smile ends the previous one
 * first. Instance is set in Awake so other components can reach it, and OnEnable hides every
 * animated smile and text background.
 */
using UnityEngine;
using ru.albevex.orbix.world.managers;

public class SmilesController : MonoBehaviour
{

    [IoC.Inject]
    public IFreeCooldownManager CooldownManager { private get; set; }
    [IoC.Inject]
    public ISpawnUnitManager SpawnUnitManager { private get; set; }
    [IoC.Inject]
    public ISoundManager SoundManager { private get; set; }

    public static SmilesController Instance { get; private set; }
    public GameObject smilePlayer;
    public GameObject smilePlayerTxt;
    public GameObject smilePlayerTxtBg;
    public GameObject SmilePlayerAngry;
    public GameObject SmilePlayerCool;
    public GameObject SmilePlayerCry;
    public GameObject SmilePlayerHappy;
    public GameObject smileEnemy;
    public GameObject smileEnemyTxt;
    public GameObject smileEnemyTxtBg;
    public GameObject SmileEnemyAngry;
    public GameObject SmileEnemyCool;
    public GameObject SmileEnemyCry;
    public GameObject SmileEnemyHappy;
    /// <summary>
    /// Timer of the smile currently shown on each side, or null before the first one.
    /// </summary>
    protected ICooldownItem LustSmilePlayer;
    protected ICooldownItem LustSmileEnemy;
    /// <summary>
    /// Animator playback speed. Display times are divided by it so the timer matches the sped-up or
    /// slowed clip.
    /// </summary>
    float scale = 1f;

    void Start()
    {
        MonoInjection.Inject(this);
    }

    void Awake()
    {
        Instance = this;

    }

    void OnEnable()
    {
        smilePlayer.SetActive(false);
        smilePlayerTxtBg.SetActive(false);
        SmilePlayerAngry.SetActive(false);
        SmilePlayerCool.SetActive(false);
        SmilePlayerCry.SetActive(false);
        SmilePlayerHappy.SetActive(false);

        smileEnemy.SetActive(false);
        smileEnemyTxtBg.SetActive(false);
        SmileEnemyAngry.SetActive(false);
        SmileEnemyCool.SetActive(false);
        SmileEnemyCry.SetActive(false);
        SmileEnemyHappy.SetActive(false);
    }

    protected void SetActiveAnime(GameObject Bg, GameObject Anime, bool active)
    {
        Bg.SetActive(active);
        Anime.SetActive(active);
        Anime.GetComponent<Animator>().enabled = active;
        Anime.GetComponent<Animator>().speed = scale;
    }

    protected void SetActiveLabel(GameObject Bg, GameObject Label, string txtLocalKey, bool active)
    {
        Bg.SetActive(active);
        // Text is looked up only when showing; hiding just disables the label and its background.
        if(active) Label.GetComponent<UILabel>().text = Localization.Localize(txtLocalKey); //Localize
        Label.GetComponent<UILabel>().enabled = active;
    }

    public void ShowSmile(SmileType smileType, bool isEnemy)
    {
        // Removes the side's running timer and calls OnEnd on it before the new smile replaces it.
        if (isEnemy && LustSmileEnemy != null)
        {
            CooldownManager.RemoveCooldown(LustSmileEnemy);
            LustSmileEnemy.OnEnd();
        }
        if (!isEnemy && LustSmilePlayer != null)
        {
            CooldownManager.RemoveCooldown(LustSmilePlayer);
            LustSmilePlayer.OnEnd();
        }

        GameObject smileAnime = null;
        // The background object of the side's animated smile; text smiles do not use it.
        GameObject smileBg = isEnemy ? smileEnemy : smilePlayer;
        GameObject smileLabel = isEnemy ? smileEnemyTxt : smilePlayerTxt;
        GameObject smileLabelBg = isEnemy ? smileEnemyTxtBg : smilePlayerTxtBg;
        // Only Angry, Cool, Cry and Happy have animations and sounds. Every other type falls
        // through to the text bubble below.
        switch (smileType)
        {
            case SmileType.Angry:
                SoundManager.PlayOnce(SoundTrigger.smile_angry, true);
                smileAnime = isEnemy ? SmileEnemyAngry : SmilePlayerAngry;
                break;
            case SmileType.Cool:
                SoundManager.PlayOnce(SoundTrigger.smile_thumbs_up, true);
                smileAnime = isEnemy ? SmileEnemyCool : SmilePlayerCool;
                break;
            case SmileType.Cry:
                SoundManager.PlayOnce(SoundTrigger.smile_cry, true);
                smileAnime = isEnemy ? SmileEnemyCry : SmilePlayerCry;
                break;
            case SmileType.Happy:
                SoundManager.PlayOnce(SoundTrigger.smile_laugh, true);
                smileAnime = isEnemy ? SmileEnemyHappy : SmilePlayerHappy;
                break;
        }
        if (smileAnime != null)
        {
            SetActiveAnime(smileBg, smileAnime, true);

            if (isEnemy)
            {
                // The lambdas capture the local objects, so each timer hides exactly what it
                // showed. For example, a 1.5 s clip at scale 1 stays for 1.5 s, and at scale 2 for
                // 0.75 s.
                LustSmileEnemy = CooldownManager.AddCooldown(GetTime(smileAnime) / scale, null,
                                    () => { SetActiveAnime(smileBg, smileAnime, false); }, 0, 1f);
            }
            else
            {
                LustSmilePlayer = CooldownManager.AddCooldown(GetTime(smileAnime) / scale, null,
                        () => { SetActiveAnime(smileBg, smileAnime, false); }, 0, 1f);
            }
        }
        else
        {
            // Text smiles stay for a fixed 2 seconds.
            SetActiveLabel(smileLabelBg, smileLabel, GetLocalByType(smileType), true);

            if (isEnemy)
            {
                LustSmileEnemy = CooldownManager.AddCooldown(2f, null,
                                                () => { SetActiveLabel(smileLabelBg, smileLabel, GetLocalByType(smileType), false); }, 0, 1f);
            }
            else
            {
                LustSmilePlayer = CooldownManager.AddCooldown(2f, null,
                        () => { SetActiveLabel(smileLabelBg, smileLabel, GetLocalByType(smileType), false); }, 0, 1f);
            }
        }



    }

    public float GetTime(GameObject smileAnime)
    {
        float AnimationLength = 0f;
        RuntimeAnimatorController ac = smileAnime.GetComponent<Animator>().runtimeAnimatorController;    //Get Animator controller
        // Uses the first clip of the Animator's controller, so the controller must have at least
        // one clip.
        AnimationLength = ac.animationClips[0].length;            //Get Animation length
        return AnimationLength;
    }

    /// <summary>
    /// Maps the text smile types to localization keys; any other type gives an empty key.
    /// </summary>
    public string GetLocalByType(SmileType smileType)
    {
        switch (smileType)
        {
            case SmileType.Opa:
                return "Opa";
            case SmileType.Hi:
                return "Hello";
            case SmileType.Thanks:
                return "Thanks";
        }
        return string.Empty;
    }

    public void OnInject() { }

}
