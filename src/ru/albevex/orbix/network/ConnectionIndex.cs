/*
 * Connection slots numbered from 1, so CLAN is 2 and the default value 0 matches no member.
 */
namespace ru.albevex.orbix.network
{
	public enum ConnectionIndex
	{
		MAIN = 1,
		CLAN
	}
}
