namespace ru.albevex.orbix.world.common {
	/// <summary>
	/// Error codes, some with explicit numbers matching server or HTTP codes. Keep the numbers
	/// unchanged when editing.
	/// </summary>
	public enum ErrorEnum {
		INDEFINITE = -1,
		PROFILACTIC_WORK = 0,
		INCORRECT_KEY = 1,
		INTERNAL_SERVER_ERROR = 3,
		BANNED = 4,
		RECONNECT_TIMEOUT = 5,
		INCORRECT_PROTOCOL_VERSION = 6,
		UNDER_SIGHT = 7,
		UNDER_FIRE = 8,
		BAD_REQUEST_400 = 400,
		UNAUTHORIZED_401 = 401,
		/// <summary>
		/// The value 402 differs from the number in the name.
		/// </summary>
		BAD_GATEWAY_502 = 402,
		ENEMY_IS_ONLINE = 44,
		ENEMY_IN_BATTLE = 45,
		RECONERCT_ACTION = -100,
		NO_FIND_ENEMY =  34,
		COULD_NOT_RESOLVE_HOST = 4040,
		NOT_FOUND_404 = 404,
		UNABLE_TO_RESOLVE_HOST = 405,
		HAS_NO_RESPONSE_FROM_SERVER = 406,
		UNKNOWN_HOST_EXCEPTION = 505,
		JAVA_NET = 717,

	}

	/// <summary>
	/// The order gives the numeric values; reordering changes any stored spell type.
	/// </summary>
	public enum SpellType {
		Lightning,   //способность применяется на выбранное место и в область поражения попадают все юниты+здания
		Heal,        //лечит юнитов в области
		Target,      //способность действее на конкретную цель танк или здания
		Bait,        //Способность сбивчевых настроек башен. Их 2: след. кадр и через N секунд
		Fog,         //персонажи проходят сквозь здания
		Speed,       //Ускорение персов
		Portal,      //телепортирует всех юнитов из своей области в другую область. Эффектов в другом месте нет.
		Meteor,      //Метеоритный дождь прямо на тебе и 2 в других локациях
		Toxic,       //сначала огонь, потом отравленые войнствующие вегетерианцы будут бить все подряд
		Cloud,       //Сначала замедление, потом ураган который посылает всех юнитов
	}

	/// <summary>
	/// The numbers are explicit, so they stay stable if members are reordered.
	/// </summary>
	public enum TerrainShape {
		None = 0,
		Flat = 1,
		Pit = 2,
		Mountain = 3,
		Lake = 4,
		Volcano = 5
	}

	/// <summary>
	/// Backed by short and numbered from 1, so 0 is not a defined boost.
	/// </summary>
	public enum FriendBoostTypeEnum : short{
		BOOST_UPGRADE = 1,
		BOOST_TRAINING = 2,
		GENERATE_UNDERGROUND_SOURCE = 3,
	}
		
}
