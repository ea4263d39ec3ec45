/*
 * Shows an air-defense unit's three rockets as ammo: each fire hides the first visible rocket, a
 * reload re-shows them one by one on chained cooldowns, and GetBulletOut uses the first visible
 * rocket as the shot origin, else the inherited bulletOut. The attack state calls EffectFire per
 * shot and EffectReloading after a burst. OnDestroy blocks both and cancels pending cooldowns.
 */
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.units;
using UnityEngine;

public class AirDefenseInformer : UnitControllerrInformer
{
    public SpriteRenderer roket1;
    public SpriteRenderer roket2;
    public SpriteRenderer roket3;

    ICooldownItem item1, item2, item3;
    bool isDestroying;


    int lastEffectFireFrame = -1;
    [IoC.Inject]
    public ICooldownManager CooldownManager { protected get; set; }

    void Start()
    {
        MonoInjection.Inject(this);
    }

    public void EffectFire()
    {        
        // Only one rocket is hidden per frame, even if EffectFire is called twice in that frame.
        if (lastEffectFireFrame == Time.frameCount)
            return;
        lastEffectFireFrame = Time.frameCount;
        if (isDestroying) return;
        if (roket1.enabled) roket1.enabled = false;
        else if(roket2.enabled) roket2.enabled = false;
        else if(roket3.enabled) roket3.enabled = false;   
    }

    public Transform GetBulletOut()
    {
        if (roket1.enabled) return roket1.transform;
        else if (roket2.enabled) return roket2.transform;
        else if (roket3.enabled) return roket3.transform;
        return bulletOut.transform;
    }

    public void EffectReloading(float duration)
    {

        if (isDestroying) return;

        
        // Splits the reload into equal thirds; e.g. 3 s shows rocket 1 at 1 s, rocket 2 at 2 s and
        // rocket 3 at 3 s.
        float d = duration / 3;

        item1 = CooldownManager.AddCooldown(d, null, () =>
        {
            if (roket1 != null) roket1.enabled = true;
            // Each later cooldown is added only when the previous one completes, so the rockets
            // reappear in order.
            item2 = CooldownManager.AddCooldown(d, null, () =>
            {
                if (roket2 != null) roket2.enabled = true;
                item3 = CooldownManager.AddCooldown(d, null, () =>
                {
                    if (roket3 != null) roket3.enabled = true;
                }, tickInterval: Time.fixedDeltaTime);
            }, tickInterval: Time.fixedDeltaTime);
        }, tickInterval: Time.fixedDeltaTime);
    }

    void OnDestroy()
    {
        isDestroying = true;
        // CooldownManager is filled by injection in Start and may still be null here.
        if (CooldownManager != null)
        {
            CooldownManager.RemoveCooldown(item1);
            CooldownManager.RemoveCooldown(item2);
            CooldownManager.RemoveCooldown(item3);
        }
    }
}
