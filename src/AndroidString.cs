using System;
using UnityEngine;

/// <summary>
/// The language and country of this machine's locale, read from LC_ALL, then LC_MESSAGES, then LANG
/// ("ko_KR.UTF-8" gives "ko" and "KR"); "C", "POSIX" or none gives "en" and "US".
/// </summary>
public static class AndroidString {

	public static string GetLanguage()
	{
		string language;
		string country;
		ReadLocale(out language, out country);
		return language;
	}

	public static string GetCountry()
	{
		string language;
		string country;
		ReadLocale(out language, out country);
		return country;
	}

	static void ReadLocale(out string language, out string country)
	{
		language = "en";
		country = "US";

		// The first of these that is set and not empty is the one in effect.
		string locale = null;
		string[] names = { "LC_ALL", "LC_MESSAGES", "LANG" };
		for (int i = 0; i < names.Length; i++)
		{
			locale = Environment.GetEnvironmentVariable(names[i]);
			if (!string.IsNullOrEmpty(locale))
				break;
		}
		if (string.IsNullOrEmpty(locale))
			return;

		// language[_COUNTRY][.codeset][@modifier]
		int cut = locale.IndexOfAny(new char[] { '.', '@' });
		if (cut >= 0)
			locale = locale.Substring(0, cut);
		if (locale == "C" || locale == "POSIX" || locale.Length == 0)
			return;

		string[] parts = locale.Split('_', '-');
		if (parts[0].Length == 0)
			return;
		language = parts[0].ToLowerInvariant();
		country = (parts.Length > 1 && parts[1].Length > 0) ? parts[1].ToUpperInvariant() : string.Empty;
	}
}
