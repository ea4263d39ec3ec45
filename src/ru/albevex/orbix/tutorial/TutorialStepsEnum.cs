namespace ru.albevex.orbix.tutorial{
	/// <summary>
	/// Step order defines tutorial progress. The explicit values below make some members share a
	/// number.
	/// </summary>
	public enum TutorialStepsEnum{
		Comix1,
		Comix2,
		Comix3,
		Comix4,


		/** v Обучение. Строительство Лучника в Town Center **/
		BuildArcherTowerOpenShop,
		BuildArcherTowerSelectBuild,
		BuildArcherTowerBoost,

		Comix7,

		Attack,

		/** v Обучение. Получение награды **/
		Comix8,
		Comix9,
		Comix10,

		/** v Обучение. Лесопилка лучника **/
		WoodOpenShop,
		WoodpSelectBuild,
		BuildWoodBoost,

		/** v Обучение. Склад лучника **/
		WoodStorageOpenShop,
		WoodpStorageSelectBuild,
		BuildWoodStorageBoost,


		/// <summary>
		/// Explicit 12, the same value as WoodOpenShop. The following members continue at 13, 14
		/// and so on.
		/// </summary>
		Comix11 = 12,

		/** v Обучение. Строительство Казарм Лучника в Town Center **/
		BuildArmyCampOpenShop,
		BuildArmyCampSelectBuild,
		BuildArmyCampBoost,

		/** v Обучение. Строительство Казарм в Town Center **/
		BuildBarrackOpenShop,
		BuildBarrackSelectBuild,
		BuildBarrackBoost,

		/** v Обучение. Заполнение Очереди - Пехота 4 Лучник 5 **/
		MaxQueueInBarrack,


		BuyPikemans,

		Comix13,

		Comix14,

		FirstAttack,

		FirstVictory,

		/** v Обучение. Улучшение Town Center **/
		UpdateTownHallOpenWindow,
		UpdateTownHallBoost,
		UpdateTownHall,


		/** v Обучение. Строительство Алхеника в Town Center **/
		BuildAlchemistOpenShop,
		BuildAlchemistSelectBuild,
		BuildAlchemistBoost,

		/** v Обучение. Покупка магии **/
		SelectAlchimiestForBuySpell,
		BuySpell,
		/// <summary>
		/// Explicit 31, the same value as SelectAlchimiestForBuySpell. ChangeNameComix is then 32
		/// (equal to BuySpell), ChangeName 33 and Finish 34.
		/// </summary>
		Goodbuy = 31,

		ChangeNameComix,
		ChangeName,
		Finish
	}
}
