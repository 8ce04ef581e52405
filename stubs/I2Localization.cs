// Stand-in for I2 Localization: reads the game's language file (Resources/I2Languages, CSV: the
// term, then one column per language headed by the language's name) and gives terms in the
// current language.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static List<string> languages;
		static Dictionary<string, string[]> terms;
		static int current = 1;
		static bool changeCulture;

		static void load ()
		{
			if (terms != null) {
				return;
			}
			List<string[]> rows = parse (Resources.Load<TextAsset> ("I2Languages").text);
			languages = rows [0].ToList ();
			terms = rows.Skip (1).ToDictionary (r => r [0], r => r);
		}

		// CSV with quoted cells ("" for a quote).
		static List<string[]> parse (string csv)
		{
			List<string[]> rows = new List<string[]> ();
			List<string> row = new List<string> ();
			StringBuilder cell = new StringBuilder ();
			bool quoted = false;
			foreach (char c in csv + "\n") {
				if (c == '"') {
					quoted = !quoted;
					if (quoted && cell.Length > 0) {
						cell.Append ('"');
					}
				} else if (c == ',' && !quoted) {
					row.Add (cell.ToString ());
					cell.Clear ();
				} else if (c == '\n' && !quoted) {
					row.Add (cell.ToString ());
					cell.Clear ();
					if (row.Count > 1) {
						rows.Add (row.ToArray ());
					}
					row = new List<string> ();
				} else if (c != '\r') {
					cell.Append (c);
				}
			}
			return rows;
		}

		public static string CurrentLanguage {
			get {
				load ();
				return languages [current];
			}
			set {
				load ();
				int i = languages.IndexOf (value);
				if (i > 0) {
					current = i;
					applyCulture ();
				}
			}
		}

		/// <summary>
		/// allowDiscartingRegion and initialize are ignored: only a column headed by exactly this
		/// name counts, while I2 with allowDiscartingRegion also matches a language that differs
		/// only in its region.
		/// </summary>
		public static bool HasLanguage (string language, bool allowDiscartingRegion = true, bool initialize = true)
		{
			load ();
			return languages.IndexOf (language) > 0;
		}

		public static void EnableChangingCultureInfo (bool bEnable)
		{
			changeCulture = bEnable;
			applyCulture ();
		}

		static void applyCulture ()
		{
			CultureInfo c = CultureInfo.GetCultures (CultureTypes.NeutralCultures).FirstOrDefault (x => x.EnglishName == CurrentLanguage);
			if (changeCulture && c != null) {
				CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = c;
			}
		}

		public static string GetTermTranslation (string Term)
		{
			load ();
			string[] row;
			return terms.TryGetValue (Term, out row) ? row [current] : null;
		}

		internal static void reset ()
		{
			current = 1;
			changeCulture = false;
		}
	}

	public static class ScriptLocalization
	{
		public static string Get (string Term)
		{
			return LocalizationManager.GetTermTranslation (Term);
		}
	}
}
