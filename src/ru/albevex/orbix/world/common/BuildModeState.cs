/*
 * Interaction modes: dragging, zooming, swapping, moving, island building and long-click unit
 * drop.
 */
namespace ru.albevex.orbix.world.common {
	public enum BuildModeState {
        Building,        
		SectorDragging,        
		Swap,
		Zooming,
		IslandDragging,
		BuildingsMoving,
		BuildIsland,
		SwapMap,
		ZoomingMap,
		LongClickDropUnit,
	}
}
