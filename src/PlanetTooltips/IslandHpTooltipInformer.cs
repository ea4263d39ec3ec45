/*
 * Inherits all HPTooltipInformer behavior unchanged and adds no members of its own.
 */
namespace src.PlanetTooltips
{
    public class IslandHpTooltipInformer : HPTooltipInformer
    {
    }
}
