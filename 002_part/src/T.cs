/*
 * Translation. Each sheet is a tab-separated file Resources/Lang/<sheet>: a header line "Key" and
 * the language codes, then one key a line with its text in each language. A text is looked up in
 * the current language, then in English; a key with neither is its own text. Arguments are put
 * into the text with string.Format, so T.UI("Day {0}", 3) is "Day 3" with or without a sheet row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class T
{
	public enum LanguageCode
	{
		EN,
		DE,
		FR,
		ES,
		IT,
		PT,
		RU,
		PL,
		TR,
		NL,
		JA,
		KO,
		ZH,
	}

	public static LanguageCode currentLanguage = LanguageCode.EN;

	static Dictionary<SheetTitle, Dictionary<string, Dictionary<LanguageCode, string>>> sheets = new Dictionary<SheetTitle, Dictionary<string, Dictionary<LanguageCode, string>>>();

	public static string translate(SheetTitle sheet, string key)
	{
		if (key == null || sheet == SheetTitle.Nil) return key;
		Dictionary<LanguageCode, string> row;
		if (Sheet(sheet).TryGetValue(key, out row))
		{
			string text;
			if (row.TryGetValue(currentLanguage, out text)) return text;
			if (row.TryGetValue(LanguageCode.EN, out text)) return text;
		}
		return key;
	}

	static string Format(SheetTitle sheet, string key, object[] args)
	{
		string text = translate(sheet, key);
		return args == null || args.Length == 0 || text == null ? text : string.Format(text, args);
	}

	public static string UI(string key, params object[] args) { return Format(SheetTitle.UI, key, args); }
	public static string Items(string key, params object[] args) { return Format(SheetTitle.Items, key, args); }
	public static string ItemNames(string key, params object[] args) { return Format(SheetTitle.ItemNames, key, args); }
	public static string Mobs(string key, params object[] args) { return Format(SheetTitle.Mobs, key, args); }
	public static string Achievements(string key, params object[] args) { return Format(SheetTitle.Achievements, key, args); }
	public static string Quests(string key, params object[] args) { return Format(SheetTitle.Quests, key, args); }
	public static string RecipeLocked(string key, params object[] args) { return Format(SheetTitle.RecipeLocked, key, args); }

	/// <summary>
	/// A creature's line of speech, from the NPC_Speak sheet.
	/// </summary>
	public static string NPC_Speak(this string key)
	{
		return translate(SheetTitle.NPC_Speak, key);
	}

	/// <summary>
	/// The code of a language given by code ("DE") or by name ("German", "Deutsch"); English when
	/// no known language matches.
	/// </summary>
	public static LanguageCode LanguageNameToCode(string lang)
	{
		LanguageCode code;
		if (!string.IsNullOrEmpty(lang) && Enum.TryParse(lang, true, out code)) return code;
		foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
		{
			if (string.Equals(culture.EnglishName, lang, StringComparison.OrdinalIgnoreCase) || string.Equals(culture.NativeName, lang, StringComparison.OrdinalIgnoreCase))
			{
				if (Enum.TryParse(culture.TwoLetterISOLanguageName, true, out code)) return code;
			}
		}
		return LanguageCode.EN;
	}

	public static LanguageCode GetSystemLanguage()
	{
		return LanguageNameToCode(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
	}

	static Dictionary<string, Dictionary<LanguageCode, string>> Sheet(SheetTitle sheet)
	{
		Dictionary<string, Dictionary<LanguageCode, string>> rows;
		if (sheets.TryGetValue(sheet, out rows)) return rows;
		rows = new Dictionary<string, Dictionary<LanguageCode, string>>();
		sheets[sheet] = rows;
		TextAsset asset = Resources.Load("Lang/" + sheet) as TextAsset;
		if (asset == null) return rows;
		string[] lines = asset.text.Replace("\r", "").Split('\n');
		string[] header = lines[0].Split('\t');
		for (int i = 1; i < lines.Length; i++)
		{
			string[] cells = lines[i].Split('\t');
			if (cells[0].Length == 0) continue;
			Dictionary<LanguageCode, string> row = new Dictionary<LanguageCode, string>();
			for (int c = 1; c < cells.Length && c < header.Length; c++)
			{
				LanguageCode code;
				if (cells[c].Length > 0 && Enum.TryParse(header[c], true, out code))
					row[code] = cells[c].Replace("\\n", "\n");
			}
			rows[Unescape(cells[0])] = row;
		}
		return rows;
	}

	static string Unescape(string key)
	{
		return key.Replace("\\n", "\n");
	}
}
