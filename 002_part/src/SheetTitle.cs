/*
 * The translation sheets of T, one data file each under Resources/Lang. Nil is no sheet: its text
 * is shown as written. Each NPC that gives quests has a sheet of its own, named after it, for the
 * text of its quests.
 */
public enum SheetTitle
{
	Nil,
	UI,
	Items,
	ItemNames,
	Mobs,
	Achievements,
	Quests,
	RecipeLocked,
	NPC_Speak,
	Villager,
}
