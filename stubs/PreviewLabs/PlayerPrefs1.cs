// Replaces PreviewLabs' PlayerPrefs (PlayerPrefs1), written from its callers in GameData: a key/value
// store kept in Application.persistentDataPath + "/PlayerPrefs1.txt", in the one-line form that
// GameData.getGoldAmountsFromFile reads back.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace PreviewLabs
{
	/// <summary>
	/// Player prefs kept in a file: entries joined by " ; ", each "name : value : type", with ":" and ";"
	/// inside names and values escaped as "\:" and "\;".
	/// </summary>
	public static class PlayerPrefs1
	{
		/// <summary>
		/// The file the store was read from; a new persistent data path means a new store.
		/// </summary>
		private static string loadedFileName;
		/// <summary>
		/// The entries by name.
		/// </summary>
		private static Dictionary<string, object> data = new Dictionary<string, object>();

		/// <summary>
		/// Gets the file name under the current persistent data path.
		/// </summary>
		private static string fileName()
		{
			return Application.persistentDataPath + "/PlayerPrefs1.txt";
		}

		/// <summary>
		/// Reads the file on first use of the current persistent data path.
		/// </summary>
		private static void load()
		{
			string file = fileName();
			if (file == loadedFileName) return;
			loadedFileName = file;
			data.Clear();
			if (!File.Exists(file)) return;

			StreamReader reader = new StreamReader(file);
			string line = reader.ReadLine();
			reader.Close();
			if (string.IsNullOrEmpty(line)) return;

			// Split on the spaced separators first: an escaped one has a backslash before it.
			foreach (string entry in line.Split(new string[] {" ; "}, System.StringSplitOptions.None))
			{
				string[] parts = entry.Split(new string[] {" : "}, System.StringSplitOptions.None);
				data[deEscape(parts[0])] = GetTypeValue(parts[2], deEscape(parts[1]));
			}
		}

		/// <summary>
		/// Escapes ":" and ";" as "\:" and "\;".
		/// </summary>
		private static string escape(string s)
		{
			return s.Replace(":", "\\:").Replace(";", "\\;");
		}

		/// <summary>
		/// Restores "\:" and "\;" to ":" and ";".
		/// </summary>
		private static string deEscape(string s)
		{
			return s.Replace("\\:", ":").Replace("\\;", ";");
		}

		/// <summary>
		/// Gets the int stored under key, or defaultValue when there is none.
		/// </summary>
		public static int GetInt(string key, int defaultValue)
		{
			load();
			object value;
			if (data.TryGetValue(key, out value) && value is int) return (int)value;
			return defaultValue;
		}

		/// <summary>
		/// Stores an int under key; Flush writes it to the file.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			load();
			data[key] = value;
		}

		/// <summary>
		/// Removes every entry; Flush writes the empty store.
		/// </summary>
		public static void DeleteAll()
		{
			load();
			data.Clear();
		}

		/// <summary>
		/// Writes the store to the file on one line.
		/// </summary>
		public static void Flush()
		{
			load();
			List<string> entries = new List<string>();
			foreach (KeyValuePair<string, object> pair in data)
			{
				entries.Add(escape(pair.Key) + " : " + escape(pair.Value.ToString()) + " : " + pair.Value.GetType());
			}
			File.WriteAllText(loadedFileName, string.Join(" ; ", entries) + "\n");
		}

		/// <summary>
		/// Turns a stored value back into its type: an int for "System.Int32", else the string itself.
		/// </summary>
		public static object GetTypeValue(string typeName, string value)
		{
			if (typeName == typeof(int).ToString()) return int.Parse(value);
			return value;
		}
	}
}
