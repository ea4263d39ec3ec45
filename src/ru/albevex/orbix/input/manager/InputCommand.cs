/*
 * Flags with each command on its own bit, so values combine: Click | LongClick is 0xC0.
 */
namespace ru.albevex.orbix.input.manager
{
	[System.Flags]
	public enum InputCommand
	{
		None = 0x0,
		Zoom = 0x1,
		SwipeDelta = 0x2,
		SwipeAbsolute = 0x4,
		ZoomBegin = 0x8,
		ClickBegin = 0x10,
		ClickEnded = 0x20,
		Click = 0x40,
		LongClick = 0x80,
		ZoomEnded = 0x100,
		ClickUp = 0x200,
		LongClickMoved = 0x400
	}
}
