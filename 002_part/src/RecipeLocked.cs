/*
 * Each lock condition on a recipe supplies one line of text. The achievement and quest variants
 * fill a message template with their stored title or npc name, and Recipe.desc joins the lines.
 */
using UnityEngine;
using System;

public abstract class RecipeLocked {
	public abstract string GetDesc();
}


public class RecipeLockedAchieve : RecipeLocked {
	protected string title;
	public RecipeLockedAchieve(string title) {
		this.title = title;
	}

	public override string GetDesc() {
		return String.Format(T.RecipeLocked("Complete achievement {0} to unlock."), T.Achievements(title));
	}
}

public class RecipeLockedQuest : RecipeLocked {
	protected string npc;
	public RecipeLockedQuest(string npc) {
		this.npc = npc;
	}

	public override string GetDesc() {
		return String.Format(T.RecipeLocked("Complete quest from {0} to unlock."), T.Mobs(npc));
	}
}
