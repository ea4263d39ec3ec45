/*
 * Loads shield state from the time left and a cooldown array, then tries and sends shield
 * purchases, and reports per id whether a shop item is locked or cooling down.
 */
using generated.com.albevex.orbix.messages.structures;
using ru.albevex.orbix.world.managers;

public interface IShieldController
{
	bool IsViewShield { get; }

	void InitFromStructure(float timeLeft, Shield[] cooldowns);

    bool TryBuyShild(int shildId);

    void SendBuyShild();

	int GetPriceBuyCurrentShild();

    bool IsLockShopCart(int id);

    ICooldownItem GetCooldownShopItem(int typeId);
}
