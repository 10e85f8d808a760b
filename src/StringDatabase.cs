using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI's strings by key, read from Resources/StringDatabase: a line a string, as key=text.
/// </summary>
public static class StringDatabase
{
	private static Dictionary<string, string> strings;

	public static string GetString(string key)
	{
		if (strings == null) {
			strings = new Dictionary<string, string> ();
			foreach (string line in Resources.Load<TextAsset> ("StringDatabase").text.Split ('\n')) {
				int split = line.IndexOf ('=');
				if (split > 0) {
					strings[line.Substring (0, split)] = line.Substring (split + 1).Trim ();
				}
			}
		}
		return strings[key];
	}
}
