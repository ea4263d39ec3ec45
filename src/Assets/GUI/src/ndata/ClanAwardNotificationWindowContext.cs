/*
 * Holds two bindable integers for a clan-award notification window: the clan's place in the last
 * season and the gem award. Init sets both, so any UI bound to them updates.
 */
using EZData;
using UnityEngine;
using IoC;
using ru.albevex.orbix.settings;

namespace Assets.GUI.src.ndata
{
    public class ClanAwardNotificationWindowContext : Context
    {

        /// <summary>
        /// Backing store for the season place. It is readonly, so bindings made against
        /// ClanLastSeasonPlaceProperty stay valid for the context's whole lifetime.
        /// </summary>
        readonly EZData.Property<int> _privateClanLastSeasonPlaceProperty = new EZData.Property<int>();

        public EZData.Property<int> ClanLastSeasonPlaceProperty
        {
            get
            {
                return this._privateClanLastSeasonPlaceProperty;
            }
        }

        public int ClanLastSeasonPlace
        {
            get
            {
                return this.ClanLastSeasonPlaceProperty.GetValue();
            }

            set
            {
                this.ClanLastSeasonPlaceProperty.SetValue(value);
            }
        }

        readonly EZData.Property<int> _privateGemCountAwardProperty = new EZData.Property<int>();

        public EZData.Property<int> GemCountAwardProperty
        {
            get
            {
                return this._privateGemCountAwardProperty;
            }
        }

        public int GemCountAward
        {
            get
            {
                return this.GemCountAwardProperty.GetValue();
            }

            set
            {
                this.GemCountAwardProperty.SetValue(value);
            }
        }

        /// <summary>
        /// The gem count comes first and the place second, which is the reverse of the field order,
        /// so callers must pass the arguments in this order.
        /// </summary>
        public void Init(int gemCount, int clanPos) {
            ClanLastSeasonPlace = clanPos;
            GemCountAward = gemCount;
        }

    }
}
