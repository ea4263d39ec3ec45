/*
 * Turns time and resource amounts into gem prices by piecewise-linear interpolation over tables
 * read from the injected GameDataManager, which must be set before any price is requested. A
 * multi-resource price is the sum of the single-resource prices, and amounts above Storagemax are
 * priced in whole Storagemax chunks plus a remainder.
 */
using System.Linq;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.common;
using UnityEngine;

namespace ru.albevex.orbix.world.utils
{
    public class ResourceHelper : IResourceHelper, IoC.IInitialize
    {
        [IoC.Inject]
        public IGameDataManager GameDataManager { private get; set; }

        /// <summary>
        /// The largest amount priced by one interpolation. Anything larger is split into chunks of
        /// this size.
        /// </summary>
        private const int Storagemax = 8001000;

        public int GetTimeGemPrice(float time)
        {
            var timeToGem = GameDataManager.GetTimeToGem();

            int itime = Mathf.FloorToInt(time);
            // Durations of 180 seconds or less cost nothing.
            if (itime <= 180)
            {
                return 0;
            }
            for (int i = 1; i < timeToGem.Count; i++)
            {
                // Interpolates between rows i-1 and i. With rows (3600 s, 20 gems) and (86400 s,
                // 260 gems), a time of 7200 gives a step of 82800/240=345 s per gem, then
                // 3600/345≈10.4, plus 20, floored to 30.
                if (itime <= timeToGem[i].TimeS)
                {
                    return Mathf.FloorToInt((float) ((itime - timeToGem[i - 1].TimeS)/
                                                     ((timeToGem[i].TimeS - timeToGem[i - 1].TimeS)/(timeToGem[i].Gems - timeToGem[i - 1].Gems)) + timeToGem[i - 1].Gems));
                }
            }
            // Past the last row, the slope of the final two rows is extended, so the table needs
            // at least two rows.
            return Mathf.FloorToInt((float)((itime - timeToGem[timeToGem.Count - 2].TimeS) /
                                                     ((timeToGem[timeToGem.Count - 1].TimeS - timeToGem[timeToGem.Count - 2].TimeS)/(timeToGem[timeToGem.Count - 1].Gems - timeToGem[timeToGem.Count - 2].Gems)) + timeToGem[timeToGem.Count - 2].Gems));
        }

        public int GetResourceGemPrice(ResourceMap resMap)
        {
            // Each resource's key is turned into its name with ToString and priced separately, and
            // the results are added together.
            return Utils.Sum(resMap.Select(kvp => GetResourceGemPrice(kvp.Key.ToString(), kvp.Value)));
        }

        public int GetResourceGemPrice(string resName, int resources)
        {
            var resourceToGem = GameDataManager.GetResourceToGem();

            if (resources == 0)
            {
                return 0;
            }

            // Any nonzero amount up to the first row's threshold costs that row's full gem count.
            if (resources <= resourceToGem[0].GetResByName(resName))
            {
                return resourceToGem[0].Gems;
            }
            // The loop stops before the last row, so the final segment is handled by the
            // Storagemax branch below.
            for (var i = 1; i < resourceToGem.Count - 1; i++)
            {
                if (resources <= resourceToGem[i].GetResByName(resName))
                {
                    return
                        Mathf.RoundToInt((resources - resourceToGem[i - 1].GetResByName(resName))/
                                         ((resourceToGem[i].GetResByName(resName) -
                                                   resourceToGem[i - 1].GetResByName(resName))/
                                          (resourceToGem[i].Gems - resourceToGem[i - 1].Gems)) +
                                         resourceToGem[i - 1].Gems);
                }
            }
            if (resources <= Storagemax)
            {
                return Mathf.RoundToInt((resources - resourceToGem[resourceToGem.Count - 2].GetResByName(resName))/
                                         ((resourceToGem[resourceToGem.Count - 1].GetResByName(resName) -
                                                   resourceToGem[resourceToGem.Count - 2].GetResByName(resName))/
                                          (resourceToGem[resourceToGem.Count - 1].Gems - resourceToGem[resourceToGem.Count - 2].Gems)) +
                                         resourceToGem[resourceToGem.Count - 2].Gems);
            }
            // Splits the amount into whole chunks and a remainder. For example, 2*8001000+5 is
            // priced as price(5) plus 2*price(8001000).
            return GetResourceGemPrice(resName, resources % Storagemax) + Mathf.FloorToInt((float)(resources/Storagemax))*GetResourceGemPrice(resName, Storagemax);
        }

        public void OnInject()
        {
        }
    }
}
