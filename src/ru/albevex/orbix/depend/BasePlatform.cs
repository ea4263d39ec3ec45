using ru.albevex.orbix.socialNetworks;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace ru.albevex.orbix.depend
{
    /// <summary>
    /// The shared platform base. It keeps the available social networks and the A/B test bucket.
    /// </summary>
    public abstract class BasePlatform : IoC.IInitialize
    {
        private readonly Dictionary<SocialNetworkType, ISocialNetwork> socialNetworks = new Dictionary<SocialNetworkType, ISocialNetwork>();

        [IoC.Inject]
        public IoC.IContainer Container { protected get; set; }

        private int verABtest = -1;
        private ISocialNetwork currentSocialNetwork;

        protected BasePlatform()
        {
            // This calls the subclass override from the base constructor, before the subclass
            // constructor body and before injection run.
            ConfigSocialNetworks();
            foreach (var network in socialNetworks.Values)
            {
                network.Init(OnInitSocialNetwork);
            }
        }

        public virtual void OnInject()
        {
            foreach (var network in socialNetworks)
            {
                Container.Inject<ISocialNetwork>(network.Value);
            }
        }

        /// <summary>
        /// Добавляет новую социальную сеть
        /// </summary>
        protected void RegisterSocialNetwork(SocialNetworkType type, ISocialNetwork inst)
        {
            // Add throws on a duplicate type, so each network type may be registered only once.
            socialNetworks.Add(type, inst);
        }



        private void OnInitSocialNetwork(ISocialNetwork socialNetwork)
        {
            if (socialNetwork.IsLoggedIn())
            {
                currentSocialNetwork = socialNetwork;
            }
        }

        /// <summary>
        /// Получить активную в данный момент социальную сеть
        /// </summary>
        public ISocialNetwork GetCurrentSocialNetwork()
        {
            return currentSocialNetwork;
        }

        /// <summary>
        /// Проверка залогинен ли пользователь в социальной сети
        /// </summary>
        /// <returns>true если пользователь залогинен в социальной сети </returns>
        public bool IsLoggedInSocialNetwork()
        {
            return GetCurrentSocialNetwork() != null && GetCurrentSocialNetwork().IsLoggedIn();
        }

        /// <summary>
        /// Сменить социальную сеть на указанную
        /// </summary>
        /// <param name="type">Тип социальной сети</param>
        /// <returns>Если новой социальной сети нету в списке доступных возвращает null</returns>
        public ISocialNetwork ChangeSocialNetwork(SocialNetworkType type)
        {
            if (!socialNetworks.ContainsKey(type))
            {
                Debug.LogError("in the current platform is not " + type);
                return null;
            }
            var oldService = socialNetworks[type];
            // ISocialNetwork.GetType() returns its SocialNetworkType, so a logged-in current network
            // is logged out only when another network type is selected.
            if (currentSocialNetwork != null && type != currentSocialNetwork.GetType() && currentSocialNetwork.IsLoggedIn())
                currentSocialNetwork.LogOut();
            currentSocialNetwork = oldService;

            return oldService;
        }

        public List<SocialNetworkType> GetAllSocialNetworkType()
        {
            return socialNetworks.Keys.ToList();
        }

        /// <summary>
        /// The A/B bucket is the numeric login mod 2, so login "1235" falls into bucket 1.
        /// </summary>
        public int GetVersionABTest()
        {
            if (verABtest != -1)
                return verABtest;

            int result = 1;

            // A non-numeric login falls back to bucket 1. The early return inside try skips the
            // cache, so the login is parsed again on every call.
            try
            {
                result = int.Parse(GetLogin()) % 2;
                return result;
            }catch(System.Exception e)
            { }

            verABtest = result;

            return result;
        }

        protected abstract void ConfigSocialNetworks();

        public abstract string GetLogin();
    }
}
