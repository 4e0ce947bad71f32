// Stand-in for NGUI (Tasharen): not the real UI library; the localization table read from NGUI's CSV or key = value files.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
	static Dictionary<string, string> mOldDictionary = new Dictionary<string, string>();
	static string[] mLanguages;
	static int mLanguageIndex = -1;
	static string mLanguage;
	static bool localizationHasBeenSet;

	public static Dictionary<string, string[]> dictionary { get { if (!localizationHasBeenSet) LoadDictionary(null); return mDictionary; } }
	public static string[] knownLanguages { get { if (!localizationHasBeenSet) LoadDictionary(null); return mLanguages; } }

	public static string language
	{
		get
		{
			if (string.IsNullOrEmpty(mLanguage)) { mLanguage = PlayerPrefs.GetString("Language", "English"); LoadAndSelect(mLanguage); }
			return mLanguage;
		}
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			LoadDictionary(value);
		}
	}

	// First use: the table "Localization" from Resources, as NGUI does; then select the language.
	static bool LoadDictionary(string value)
	{
		if (!localizationHasBeenSet)
		{
			localizationHasBeenSet = true;
			TextAsset asset = Resources.Load<TextAsset>("Localization");
			if (asset != null) LoadCSV(asset.bytes, false);
		}
		if (string.IsNullOrEmpty(value)) value = mLanguage;
		if (string.IsNullOrEmpty(value) && mLanguages != null && mLanguages.Length > 0) value = mLanguages[0];
		if (string.IsNullOrEmpty(value)) return false;
		if (LoadAndSelect(value)) return true;
		if (mOldDictionary.Count > 0 && mLanguageIndex == -1 && mLanguages != null && Array.IndexOf(mLanguages, value) >= 0) return true;
		TextAsset txt = Resources.Load<TextAsset>(value);
		if (txt != null) { Load(txt); return true; }
		return false;
	}

	static bool LoadAndSelect(string value)
	{
		if (mDictionary.Count == 0 || mLanguages == null) return false;
		int index = Array.IndexOf(mLanguages, value);
		if (index < 0) return false;
		mLanguage = value;
		mLanguageIndex = index;
		PlayerPrefs.SetString("Language", value);
		mOldDictionary.Clear();
		Broadcast();
		return true;
	}

	static void Broadcast()
	{
		// Only UIRoot hierarchies hear of a language change here. NGUI's Localization also calls
		// its onLocalize delegate after broadcasting OnLocalize.
		foreach (UIRoot root in UnityEngine.Object.FindObjectsOfType<UIRoot>())
			root.gameObject.BroadcastMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
	}

	// A single-language "key = value" file, named after its language (NGUI's older format).
	public static void Load(TextAsset asset)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		foreach (string raw in Decode(asset.bytes).Split('\n'))
		{
			string line = raw.TrimEnd('\r');
			if (line.StartsWith("//")) continue;
			string[] split = line.Split(new char[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (split.Length == 2) dict[split[0].Trim()] = split[1].Trim().Replace("\\n", "\n");
		}
		localizationHasBeenSet = true;
		mLanguage = asset.name;
		PlayerPrefs.SetString("Language", mLanguage);
		mOldDictionary = dict;
		mLanguageIndex = -1;
		mLanguages = new string[] { asset.name };
		Broadcast();
	}

	public static bool LoadCSV(TextAsset asset, bool merge = false) { return asset != null && LoadCSV(asset.bytes, merge); }

	// "KEY,<language>,<language>..." then "key,value,value..."; with merge the rows are added to the current table.
	public static bool LoadCSV(byte[] bytes, bool merge = false)
	{
		if (bytes == null) return false;
		List<List<string>> rows = ReadCSV(Decode(bytes));
		if (rows.Count == 0 || rows[0].Count < 2) return false;
		List<string> header = rows[0].GetRange(1, rows[0].Count - 1);
		int[] columnToLanguage = new int[header.Count];
		if (!merge || mLanguages == null || mLanguages.Length == 0 || mLanguageIndex == -1)
		{
			mDictionary.Clear();
			mLanguages = header.ToArray();
			for (int i = 0; i < header.Count; ++i) columnToLanguage[i] = i;
		}
		else
		{
			List<string> langs = new List<string>(mLanguages);
			for (int i = 0; i < header.Count; ++i)
			{
				int index = langs.IndexOf(header[i]);
				if (index < 0) { langs.Add(header[i]); index = langs.Count - 1; }
				columnToLanguage[i] = index;
			}
			if (langs.Count != mLanguages.Length)
			{
				foreach (string key in new List<string>(mDictionary.Keys))
				{
					string[] v = mDictionary[key];
					Array.Resize(ref v, langs.Count);
					mDictionary[key] = v;
				}
				mLanguages = langs.ToArray();
			}
		}
		for (int r = 1; r < rows.Count; ++r)
		{
			List<string> row = rows[r];
			if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
			string[] values;
			if (!mDictionary.TryGetValue(row[0], out values) || values.Length != mLanguages.Length) values = new string[mLanguages.Length];
			for (int i = 0; i < header.Count && i + 1 < row.Count; ++i) values[columnToLanguage[i]] = row[i + 1];
			mDictionary[row[0]] = values;
		}
		localizationHasBeenSet = true;
		string wanted = string.IsNullOrEmpty(mLanguage) ? PlayerPrefs.GetString("Language", mLanguages[0]) : mLanguage;
		if (!LoadAndSelect(wanted)) LoadAndSelect(mLanguages[0]);
		return true;
	}

	/// <summary>
	/// The key is looked up only as given. NGUI's Get on iOS and Android builds first tries the key
	/// with ' Mobile' appended.
	/// </summary>
	public static string Get(string key)
	{
		if (key == null) return null;
		if (!localizationHasBeenSet) LoadDictionary(PlayerPrefs.GetString("Language", "English"));
		string[] vals;
		if (mLanguageIndex != -1 && mDictionary.TryGetValue(key, out vals) && mLanguageIndex < vals.Length)
		{
			string s = vals[mLanguageIndex];
			return string.IsNullOrEmpty(s) ? vals[0] ?? key : s;
		}
		string val;
		if (mOldDictionary.TryGetValue(key, out val)) return val;
		return key;
	}

	static string Decode(byte[] bytes)
	{
		string s = Encoding.UTF8.GetString(bytes);
		return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
	}

	// NGUI's CSV: commas split fields, quoted fields may hold commas and line breaks, "" is a quote, \n a line break; empty lines are skipped.
	static List<List<string>> ReadCSV(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false, any = false;
		for (int i = 0; i < text.Length; ++i)
		{
			char ch = text[i];
			if (quoted)
			{
				if (ch == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); ++i; }
					else quoted = false;
				}
				else if (ch != '\r') field.Append(ch);
				continue;
			}
			if (ch == '"') { quoted = true; any = true; }
			else if (ch == ',') { row.Add(field.ToString()); field.Clear(); any = true; }
			else if (ch == '\n')
			{
				if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
				row = new List<string>();
				field.Clear();
				any = false;
			}
			else if (ch != '\r') { field.Append(ch); any = true; }
		}
		if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
		foreach (List<string> r in rows) for (int i = 0; i < r.Count; ++i) r[i] = r[i].Replace("\\n", "\n");
		return rows;
	}
}
