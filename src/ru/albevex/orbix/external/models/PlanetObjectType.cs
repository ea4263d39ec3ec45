/*
 * Kinds of planet object, from User and Npc to InviteFriend and NpcBoss.
 */
namespace ru.albevex.orbix.external.models
{
	public enum PlanetObjectType
	{
		User,
		Npc,
		NpcOrPlayer,
		InviteFriend,
		BlackHole,
		NpcBoss
	}
}
