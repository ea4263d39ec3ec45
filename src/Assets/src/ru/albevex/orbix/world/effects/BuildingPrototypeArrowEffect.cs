/*
 * Playing the effect shows the assigned UISprite by activating its object; the class defines no
 * way to hide it.
 */
using ru.albevex.orbix.world.effects;
using UnityEngine;

namespace Assets.src.ru.albevex.orbix.world.effects
{
    public class BuildingPrototypeArrowEffect : BaseVFX
    {
        public UISprite sprite;

        public override void Play()
        {
            sprite.gameObject.SetActive(true);
        }
    }
}
