/*
 * One stat of an item: a flat or percent change of a character attribute while the item is
 * equipped. GetKey packs id and modifier into the byte that InvGameItem.stats and
 * InvEquipment.stats are keyed by, the same way InvEffect.GetKey does: Percent sets the top bit.
 */
using System;

[Serializable]
public class InvStat
{
	/// <summary>
	/// The character attributes an item or skill can change; every id stays below 128.
	/// </summary>
	public enum Identifier : byte
	{
		Health,
		Mana,
		Breath,
		Armor,
		HealthRegen,
		ManaRegen,
		BreathRegen,
		Speed,
		FlySpeed,
		SwimSpeed,
		JumpHeight,
		Gravity,
		WaterGravity,
		DigSpeed,
		LootDistance,
		SwordDamage,
		MagicDamage,
		BowDamage,
		BowForce,
		GunDamage,
		RedLight,
		GreenLight,
		BlueLight,
	}

	public enum Modifier : byte
	{
		Added,
		Percent,
	}

	public Identifier	id;
	public Modifier		modifier;
	public float		amount;

	public static byte GetKey(Identifier id, Modifier mod)
	{
		return (byte)((int)id + ((int)mod << 7));
	}
}
