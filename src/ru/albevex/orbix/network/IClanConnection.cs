/*
 * Clan connection built on IConnection and initialized on a MonoBehaviour, either by login type or
 * as a join request to a host profile.
 */
using System;
using Albevex.Serialization;
using UnityEngine;

namespace ru.albevex.orbix.network
{
	public interface IClanConnection : IConnection
	{
		void Initialize(MonoBehaviour monoBehaviour, ClanLoginType loginType, IClanContext clan, Action<BasicCommand> callback);

		void InitializeJoinRequest(MonoBehaviour monoBehaviour, int hostProfileId, IClanContext clan, Action<BasicCommand> callback);

		void CloseConnect();
	}
}
