/*
 * Gatling unit view holding its fire object and red sprites; SetAlpha sets the same alpha on every
 * red sprite and keeps each one's RGB.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
public class GatlingControllerInformer : UnitControllerrInformer
{
    public GameObject fire;
    public List<SpriteRenderer> redSprite;

    public void SetAlpha(float alpha)
    {
        for (int i = 0; i < redSprite.Count; i++)
        {
            redSprite[i].color = new Color(redSprite[i].color.r, redSprite[i].color.g, redSprite[i].color.b, alpha);
        }
    }
}
}
