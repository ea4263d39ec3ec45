/*
 * Serialization mode choice: by declaration order DEFAULT is 0 and LEVEL_1 is 1.
 */
namespace Albevex.Serialization
{
	public enum SerializeMode
	{
		DEFAULT,
		LEVEL_1
	}
}
