/*
 * Clan login extension: a login carries a ClanLoginType and a clan context, or a host profile id
 * for joins, and the answer comes through a callback.
 */
using System;
using Albevex.Serialization;

namespace ru.albevex.orbix.network.controllers
{
	public interface IClanLoginController : ILoginController
	{
		void SendLogin(string loginId, int socialId, ClanLoginType loginType, IClanContext clan, Action<BasicCommand> callback);

		void SendLoginJoin(string loginId, int socialId, int hostProfileId, IClanContext clan, Action<BasicCommand> callback);
	}
}
