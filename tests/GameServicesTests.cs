/*
 * Checks two game services on bare objects: the language saved in prefs is applied at start and
 * translates texts, and lite-only objects are removed only after premium is activated.
 */
using UnityEngine;
using Xunit;

public class GameServicesTests : EngineTest
{
	[Fact]
	public void SavedLanguageTranslatesLockTextsAndMissingRowsShowTheKey()
	{
		PlayerPrefs.SetString("Language", "German");
		var menu = new GameObject("Language");
		var loader = menu.AddComponent<LangLoader>();
		loader.Key = "Language";
		loader.DefaultValue = "N";
		loader.functionName = "SetLanguage";
		menu.AddComponent<LangSwitcher>();
		try
		{
			EngineLoop.Run(0.1f, 0.1f);
			Assert.Equal(T.LanguageCode.DE, T.currentLanguage);
			Assert.Equal("DE", PlayerPrefs.GetString("Language"));
			Assert.Equal("Schließe eine Aufgabe von Wizard ab, um es freizuschalten.", new RecipeLockedQuest("Wizard").GetDesc());
			Assert.Equal("Day 3", T.UI("Day {0}", 3));
		}
		finally
		{
			// The language is static state, so it is reset in finally; a failed assertion cannot
			// then leave later tests running in German.
			T.currentLanguage = T.LanguageCode.EN;
		}
		Assert.Equal("Complete quest from Wizard to unlock.", new RecipeLockedQuest("Wizard").GetDesc());
	}

	[Fact]
	public void LiteOnlyObjectsGoOnlyAfterAPremiumPurchase()
	{
		var banner = new GameObject("lite banner");
		banner.AddComponent<IFLite>();
		EngineLoop.Run(0.1f, 0.1f);
		Assert.True(banner != null);

		IfPremium.Activate();
		var next = new GameObject("lite banner");
		next.AddComponent<IFLite>();
		EngineLoop.Run(0.1f, 0.1f);
		// Unity's == null is also true for a destroyed object, so this passes once IFLite has
		// removed its object.
		Assert.True(next == null);
	}
}
