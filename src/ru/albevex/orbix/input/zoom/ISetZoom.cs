/*
 * Single-method contract for setting a zoom value as a float.
 */
namespace ru.albevex.orbix.input.zoom
{
	public interface ISetZoom
	{
		void SetZoom(float value);
	}
}
