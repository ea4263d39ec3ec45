/*
 * GetTopFriends returns void. Callers get first-page, new-page and int-taking rebind callbacks,
 * plus a settable dirty flag.
 */
using ru.albevex.orbix.world.model;
using generated.com.albevex.orbix.messages.structures;
using System;

namespace ru.albevex.orbix.socialNetworks
{
	public interface IFriendsTopDataManager {

		Action OnTopFriendsLoadFirstPage { get; set; }
		Action OnTopFriendsLoadNewPage { get; set; }
		Action<int> OnTopFriendsRebind { get; set; }
		bool IsTopFriendsDirty { get; set; }
		void GetTopFriends ();
	}
}
