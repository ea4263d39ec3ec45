/*
 * Login kinds for clan connections: simple, on create, on join or on invite.
 */
namespace ru.albevex.orbix.network
{
	public enum ClanLoginType
	{
		Simple,
		OnCreate,
		OnJoin,
		OnInvite
	}
}
