/*
 * Hooks a card context's swap callback and plays a swap animation. The cooldown manager calls
 * SwpaCards and StopAnim at the times of the clip's first and second animation events. Start
 * injects dependencies, and OnInject reads those event times. UpdateContext runs from OnInject and
 * OnEnable to find the context. Swaps happen instantly, without animation, early in the simulation
 * or when time scale is not 1.
 */
using IoC;
using UnityEngine;
using ru.albevex.orbix.world.managers;

public class SwapAnimeController : MonoBehaviour, IInitialize
{
    public Animation animation;
    public GameObject root;
    public BufferNguiItemDataContext bufferContext;
    public AttackCardItemContext context;
    private UIPanel panel;
    
    [Inject]
    public IFreeCooldownManager FreeCooldownManager { private get; set; }
    [Inject]
    public ISpawnUnitManager SpawnUnitManager { private get; set; }


    /// <summary>
    /// These hold the handles returned when the two callbacks are scheduled.
    /// </summary>
    ICooldownItem CooldownSwpa;
    ICooldownItem CooldownStop;
    float eventSwpaTime = 0;
    float eventStopTime = 0;

    void Start()
    {
        MonoInjection.Inject(this);
        if(panel==null)
            panel = GetComponentInParent<UIPanel>();
    }

    public void OnInject()
    {
        var clip = animation.clip;
        // The clip must have at least two events: the first sets when card data is replaced, the
        // second when the swap display ends.
        eventSwpaTime = clip.events[0].time;
        eventStopTime = clip.events[1].time;
        UpdateContext();
    }

    void OnEnable()
    {
        UpdateContext();
    }


    void UpdateContext()
    {
        // Falls back to the root object's data context only when none was assigned.
        if (bufferContext == null)        
            bufferContext = root.GetComponent<BufferNguiItemDataContext>();        

        if (bufferContext != null)
        {
            // If the data context is not an attack card context, nothing is hooked and context
            // keeps any earlier value unhooked.
            if (!(bufferContext.GetPublicContext() is AttackCardItemContext))
                return;
               context = (AttackCardItemContext)bufferContext.GetPublicContext();
        }

        if (context != null)
            context.OnSwap = PlayAnim;
    }



    private void PlayAnim()
    {
        //Не анимируем карту при перемотке времени.
        //В связи с тем что карта не удаляется, а просто свапается, при большой скорости перемотки происходит розыгрыш всех свапов карты.
        if (this.SpawnUnitManager.FixedUpdateCount < 100 || Time.timeScale!=1f)
        {
            if (context != null)
            {
               // Applies the new card data at once, so skipped animations still swap the card.
               context.Init(context.newItem);
               context.ShowSwapCardAnim = false;
            }
        }
        else
        {
            context.ShowSwapCardAnim = true;
            animation.enabled = true;
            animation.Stop();
            animation.Play();
            // Both callbacks are scheduled with fixedDeltaTime as the step.
            CooldownSwpa = FreeCooldownManager.AddCooldown(eventSwpaTime, null, SwpaCards, 0, UnityEngine.Time.fixedDeltaTime);
            CooldownStop = FreeCooldownManager.AddCooldown(eventStopTime, null, StopAnim, 0, UnityEngine.Time.fixedDeltaTime);
            
        }
       
    }

    private void SwpaCards()
    {
        if (context != null)
        {
            context.Init(context.newItem);
            // When the new card has no copies left, the animation halts, but StopAnim is still
            // scheduled.
            if (context.newItem.CardCount == 0)
            {
                animation.Stop();
            }
        }
        else
        {
            Debug.LogError("Не найден контекст");
        }
    }

    private void StopAnim()
    {
        if (context != null)
        {
            if (panel != null)
            {
                // Turns the parent panel off and on again once the swap display ends.
                panel.enabled = false;
                panel.enabled = true;
            }
            context.ShowSwapCardAnim = false;
        }
        else
            Debug.LogError("Не найден контекст");
    }


    private void Empty()
    {
    }

}
