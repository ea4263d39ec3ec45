/*
 * Anything a bullet can target exposes health and level, position and vulnerability geometry,
 * layer and sector, and flags for dying, pointer and enemy side. Damage arrives as an int through
 * SetDamage, and a timed vulnerability buff is read back as a multiplier.
 */
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;

public interface ITargetBase
{
    float HPInPercent { get; }

    bool LowFlying { get; }

	void SetDamage(int damage);

	bool IsEnemy { get; set; }

    TargetTypeEnum TargetType { get; }

    float VulnerabilityRadius { get; }

    Vector2 VulnerabilityCenter { get; }

    Vector2 GraphicPosition { get; }

    bool IsDying { get; set; }

    bool IsUnvailableForAttack { get; }

    bool HasPointer { get; set; }

    Transform Transform { get; }

    SectorLayerType GetLayer();

    IPlanetSector GetSector();

    bool IsDynamic { get; }

	GameObject GetEffectParentGameObject();

	void SetPointer();

	void OnTargetStateChanged();

    int CurrentHp();

    int MaxHp();

    int Level();

    bool IsOnGround { get; }

	/// <summary>
	/// The buff takes a duration and a value, and GetVulnerabilityMultiplier is the read side of
	/// it.
	/// </summary>
	void AddBuffVulnerability(float duration, float value);

	float GetVulnerabilityMultiplier();

	bool[] GetTagMask();
}
