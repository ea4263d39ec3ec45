
/*
 * Declares a tooltip informer that adds nothing to BaseTooltipInformer.
 */
using ru.albevex.orbix.world.BuildingHints;

using UnityEngine;

namespace src.PlanetTooltips
{
	public class ArmyCampFullInformer : BaseTooltipInformer
	{
	}
}
