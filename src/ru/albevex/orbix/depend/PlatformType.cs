/*
 * Platform kinds; Unity comes first and so is the default value.
 */
namespace ru.albevex.orbix.depend
{
	public enum PlatformType
	{
		Unity,
		Android,
		Ios,
		WebGl
	}
}
