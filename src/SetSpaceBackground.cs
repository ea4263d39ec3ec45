/*
 * Each time the component is enabled, shows the cached space background sprite.
 */
using ru.albevex.orbix.world.common;
using UnityEngine;

public class SetSpaceBackground : MonoBehaviour
{
    public UI2DSprite UI2DSprite;

	public void OnEnable ()
	{
	    UI2DSprite.sprite2D = AlbevexHelper.GetCacheSprite ("spaceBackground");
	}

}
