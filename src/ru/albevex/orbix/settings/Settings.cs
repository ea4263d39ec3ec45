/*
 * Holds game-wide values: build and mode flags, world geometry radii, scene object names, server
 * endpoints and protocol versions, prefab ids, camera limits and slot counts.
 */
using System;
using IoC;
using UnityEngine;
using Assets.Common.Extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using Object = UnityEngine.Object;

namespace ru.albevex.orbix.settings
{
    public class Settings
    {
        /// <summary>
        /// Static fields, unlike the const ones, can be reassigned at runtime, and readers see the
        /// current value. Const values are fixed.
        /// </summary>
        public static bool TEST_BUILD = true;
        public static bool PVE_MODE = true;
        public static bool IS_EDIT_MODE = false;
        public static int NUM_SECTORS = 28;
        /// <summary>
        /// Radii in world units for sectors, islands, underground sectors and building placement.
        /// The offsets below are separate values and are not derived from these radii.
        /// </summary>
        public static int SECTOR_RADIUS = 720;
        public static int ISLAND_RADIUS = 1300;
        public static int UNDERGROUND_SECTORD_RADIUS = 320;

        public static int ISLAND_BUILDING_RADIUS = 1200;
        public static int BUILDING_RADIUS_OFFSET = 180;

        public static int PLATE_RADIUS_OFFSET = 130;
        public static int COVER_RADIUS_OFFSET = 50;

        public static int UNIT_SPAWN_HEIGHT = 1500;

        public const float RUN_EFFECT_DELTATIME = 0.1f;

        public static string SECTOR_NAME_PREFIX = "sector_";
        public static string ISLAND_NAME_PREFIX = "island_";
        public static string UNDERGROUND_SECTOR_NAME_PREFIX = "uSector_";
        public static string PARENT_SECTORS_NAME = "sectors";
        public static string PARENT_ISLANDS_NAME = "islands";
        public static string PARENT_SHIELD_NAME = "shield";
        public static string UNDERGROUND_SECTORS_NAME = "underground_sectors";
        public static string UNDERGROUND_SOURCE_NAME = "underground_source";
        public static string USER_PLANET_NAME = "Planet";

        /// <summary>
        /// A protocol version string, plus a separate integer version for the clan server.
        /// </summary>
        public static string PROTOCOL_VERSION = "0.0.2.43";
        public static int PROTOCOL_VERSION_CLAN = 10;

        public static string SERVER_URL_MAIN = "https://203.0.113.10/orbix_android-1.0/";
        public static string SERVER_URL_CLAN = "https://clan.game-server.example/orbix_android-1.0/clan/";
        public static string SOCKET_SERVER_URL = "203.0.113.10";
        public static int SOCKET_SERVER_PORT = 60902;
        public static string SERVER_URL_STAT = "https://203.0.113.6/orbix_android_stat/";
        public const int PING_PERIOD = 15;
        public const int SERVER_SESSION_PERIOD = 30;
        public const float START_ZOOM = 0.5f;

        public const int BUILDER_PREFUB_ID = -1;
        public const int SHEEP_PREFAB_ID = -2;
        public const int PEASANT_BOY_PREFAB_ID = -3;
        public const int PEASANT_GIRL_PREFAB_ID = -4;
        public const int ATMOSPHERE_PREFUB_ID = 0;
        public const int CAMP_LIMIT_PREFAB_ID = 1;
        public const int SHIELD_PREFAB_ID = 3;
        public const int SHIELD_COOLDOWN_LBL_PREFAB_ID = 4;
        public const int UNDERGROUND_SOURCE_PREFAB_ID = 2;
        public const int DESTROYED_BUILDING_PREFAB_ID = 6;
        public static bool IS_SAVE_UNLOCK_NEW_BUILDINGS = false;

        /// <summary>
        /// Equals 65535, the largest unsigned 16-bit value, stored as an int.
        /// </summary>
        public static int SCOPE_ALL = (int) UInt16.MaxValue;

        //Exp
        public static int EXP_STEP_FOR_LEVEL = 50;

        public static short SOCIAL_ID = 10;

        /// <summary>
        /// Bounds for the orthographic camera size: 450 at least and 1650 at most. A larger
        /// orthographic size shows more of the scene.
        /// </summary>
        public const float MAX_CAMERA_ORTHO = 1650;

        public const float MIN_CAMERA_ORTHO = 450;

        public static int TUTORIAL_OFF_TOWNHALL_LEVEL = 2;

        public static int COUNT_START_RENAME = 2;

        public const int ACTION_CANCEL_MIN_TIME = 3;

        /// <summary>
        /// Fixed slot counts: eight unit slots, three spell slots and four chest slots.
        /// </summary>
        public const int UNIT_SLOT_COUNT = 8;

        public const int SPELL_SLOT_COUNT = 3;

        public const int CHEST_SLOT_COUNT = 4;

        public const bool WRITE_NUMBER_LINE_IN_LOG = false;
    }
}
