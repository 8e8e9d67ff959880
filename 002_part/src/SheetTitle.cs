/*
 * The translation sheets of T, one data file each under Resources/Lang. Nil is no sheet: its text
 * is shown as written.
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
}
