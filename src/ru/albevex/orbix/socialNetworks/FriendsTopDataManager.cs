/*
 * Builds the paged friends leaderboard in the clan window's TopFriends list. GetTopFriends calls
 * OnSocialNetLogin directly when already logged in, or passes it to a Facebook login. The first
 * page comes from the SocialConnect reply, which also gives the total used for the page count.
 * Later pages come from GetFriendListPage requests. GetTopFriendsPage turns each page into list
 * items and asks for pictures. It keeps one trailing loader or invite item and raises the page
 * events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.server;
using generated.com.albevex.orbix.messages.structures;
using IoC;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.network;
using ru.albevex.orbix.world.managers;
using Assets.Common.Extensions;

namespace ru.albevex.orbix.socialNetworks {
    public class FriendsTopDataManager : IFriendsTopDataManager {

        #region Injections

        [Inject]
        public ConvertServerType ConvertServerType { private get; set; }

        [Inject]
        public IPlatformDependent PlatformDependent { private get; set; }

        [Inject]
        public IConnection MainConnection { private get; set; }

        [Inject]
        public IWebImageManager WebImageManager { private get; set; }

        [Inject]
        public IUserProfileManager UserProfileManager { private get; set; }

        #endregion


        public Action OnTopFriendsLoadFirstPage { get; set; }
        public Action OnTopFriendsLoadNewPage { get; set; }
        public Action<int> OnTopFriendsRebind { get; set; }

        protected RootContext rootContext {
            get {
                return RootModel.instance.rootContext;
            }
        }

        public bool IsTopFriendsDirty {
            get {
                return this.isTopFriendsDirty;
            }

            // Setting true stops MainMenuController coroutines, zeroes both page counters and
            // clears the list, so the next OnSocialNetLogin reloads from page 1 via
            // ConnectRequest. Setting false only stores the flag.
            set {
                if (value == true) {
                    MainMenuController.Instance.StopAllCoroutines();
                    lastLoadPageIndex = 0;
                    countPage = 0;
                    if(rootContext != null && this.rootContext.ClanWindow != null && this.rootContext.ClanWindow.TopFriends != null)
						this.rootContext.ClanWindow.TopFriends.Clear();
                }

                this.isTopFriendsDirty = value;
            }
        }

        /// <summary>
        /// The constructor's reset sets this to 0, so the first load takes the ConnectRequest path.
        /// After that it holds the page count from the server.
        /// </summary>
        private int countPage = 10;

        /// <summary>
        /// Items per page. It is a float, so the page count and place numbers use float division.
        /// </summary>
        private float countItemsPage = 9f;

        private FriendProfileStructure[] friendsStructure;

        private int lastLoadPageIndex;

        private bool isTopFriendsDirty;

        private FriendsResult friends;

        /// <summary>
        /// The reset needs MainMenuController.Instance to exist when this manager is constructed.
        /// </summary>
        public FriendsTopDataManager() {
            this.IsTopFriendsDirty = true;
        }

        private void OnSocialNetLogin(string id) {
            // This is the page after the last one loaded; after a reset it is page 1. The id
            // argument is not read.
            int newPage = this.lastLoadPageIndex + 1;

            var sNetwork = this.PlatformDependent.GetCurrentSocialNetwork();

            if (countPage == 0) {
                #region FriendsLoadFirstPage

                sNetwork.ConnectRequest((cmd) => {
                    // The first page is built only after GetFriends has returned the friend list,
                    // so GetTopFriendsPage can read picture addresses.
                    sNetwork.GetFriends((val) => {
                        friends = val;

                        var response = cmd as SocialConnectResponse;
                        if (response != null) {
                            // The count is rounded up: 20 friends / 9 = 2.22, giving 3 pages. With
                            // 0 friends there are 0 pages, and GetTopFriendsPage then adds
                            // nothing.
                            countPage = Mathf.CeilToInt(response.totalFriendsCount / countItemsPage);

                            this.friendsStructure = response.friendProfileStructures;
                            GetTopFriendsPage(newPage);
                        }
                    });
                });

                #endregion
            } else {
                #region FriendsLoadPage

                if (newPage > this.countPage)
                    return;

                this.MainConnection.SendMessage(new GetFriendListPage() {
                    pageIndex = newPage,
                    socialNet = (short)sNetwork.GetType()
                }, (cmd) => {
                    var response = cmd as GetFriendListPageResponse;
                    if (response != null) {
                        this.friendsStructure = response.friendProfileStructures;
                        GetTopFriendsPage(newPage);
                    }
                });

                #endregion
            }
        }

        /// <summary>
        /// Запрашиваем первую страницу топа
        /// </summary>
        public void GetTopFriends() {
            this.friendsStructure = null;
            if (this.PlatformDependent.IsLoggedInSocialNetwork()) {
                this.OnSocialNetLogin(null);
            } else {
                // Paging is reset before login so that the login callback takes the first-page
                // path.
                this.IsTopFriendsDirty = true;

                //заглушка 
                var socilNetwork = this.PlatformDependent.ChangeSocialNetwork(SocialNetworkType.Facebook);
                socilNetwork.LogIn(this.OnSocialNetLogin);
            }
        }

        private void GetTopFriendsPage(int page) {
            // Skips a page that is already loaded or past the count, so a repeated reply adds no
            // duplicate items.
            if (page == this.lastLoadPageIndex || page > countPage)
                return;

            this.lastLoadPageIndex = page;

            #region Удалить загрузчик вначале

            // The previous page's trailing loader or invite item is removed. The new page's first
            // item takes its slot, and that index goes to OnTopFriendsRebind.
            int indexForRebind = -1;

            if (rootContext.ClanWindow.TopFriends.Count > 0) {
                indexForRebind = rootContext.ClanWindow.TopFriends.Count - 1;
                rootContext.ClanWindow.TopFriends.Remove(indexForRebind);
            }

            #endregion

            for (int i = 0; i < friendsStructure.Length; i++) {
                var requestData = this.friendsStructure[i];

                var rez = this.ConvertServerType.GetFriendsContext(requestData);
                // This is the one-based rank across pages: on page 2, the item at i = 3 gets (1 *
                // 9 + 3) + 1 = 13.
                rez.CurrentPlace = (int)(((page - 1) * this.countItemsPage) + i) + 1;

                // Picture addresses come from the friend list stored on the first page, and ids
                // not found get no picture. The texture arrives later and is set on the item
                // already in the list.
                string imageUrl = this.friends.GetPictureUrl(rez.SociaId);
                if (imageUrl != null) {
                    this.WebImageManager.RequestImage(imageUrl, (textura) => { rez.PictureText = textura; });
                }

                rootContext.ClanWindow.TopFriends.Add(rez);
            }

            #region Добавить кнопку загрузки

            //Если последняя страница, то вставляем кнопку ИНВАЙТИТЬ
            if (page == countPage) {
                // Each page ends with one extra item: an invite item after the last page,
                // otherwise a loader that the next page removes.
                var rezInvite = new TopFriendContext();
                rezInvite.IsInviteFriends = true;
                rootContext.ClanWindow.TopFriends.Add(rezInvite);
            } else {
                var rez = new TopFriendContext();
                rez.IsLoad = true;
                rootContext.ClanWindow.TopFriends.Add(rez);
            }

            #endregion

            if (page == 1) {
                this.OnTopFriendsLoadFirstPage.TryCall();
            } else {
                this.OnTopFriendsLoadNewPage.TryCall();
            }

            if (indexForRebind != -1) {
                this.OnTopFriendsRebind(indexForRebind);
            }
        }
    }
}
