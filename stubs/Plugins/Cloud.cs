// Stand-in for the cloud sheets service (LANRIDORCloud): there is no cloud here, so a fetch always
// fails and sheets are read from the book's local data file, books/<bookId>.json beside the program:
// {"<sheet>": [ {"<column>": value, ...}, ... ], ...}
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

public static class LANRIDORCloud
{
	// Runs the answers on a later frame.
	class Runner : MonoBehaviour
	{
	}

	static Runner runner;

	// Answers (bookId, false) on the next frame.
	public static void FetchBook(string bookId, Action<string, bool> onLoad)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("LANRIDORCloud");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
		runner.StartCoroutine(Answer(bookId, onLoad));
	}

	static IEnumerator Answer(string bookId, Action<string, bool> onLoad)
	{
		yield return null;
		onLoad(bookId, false);
	}

	// One T per row, its public fields filled from the columns of the same name; null when the
	// book or the sheet is not there.
	public static T[] ReadSheet<T>(string bookId, string sheet) where T : new()
	{
		string path = Path.Combine(AppContext.BaseDirectory, "books", bookId + ".json");
		if (!File.Exists(path))
			return null;
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
		{
			JsonElement rows;
			if (!doc.RootElement.TryGetProperty(sheet, out rows))
				return null;
			T[] result = new T[rows.GetArrayLength()];
			int i = 0;
			foreach (JsonElement row in rows.EnumerateArray())
			{
				T item = new T();
				foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					JsonElement cell;
					if (row.TryGetProperty(field.Name, out cell))
					{
						string text = cell.ValueKind == JsonValueKind.String ? cell.GetString() : cell.GetRawText();
						field.SetValue(item, Convert.ChangeType(text, field.FieldType, CultureInfo.InvariantCulture));
					}
				}
				result[i++] = item;
			}
			return result;
		}
	}
}
