// Stand-in for Unity's UnityEngine.PlayerPrefs: strings kept in one JSON file (prefs.json) in PlayerPrefs.Folder, written on each change.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine;

public static class PlayerPrefs
{
    private static string _folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PlayerPrefs");
    private static Dictionary<string, string> _data;

    /// <summary>Host API: the folder of prefs.json (created on the first write). Setting it reloads.</summary>
    public static string Folder { get => _folder; set { _folder = value; _data = null; } }

    private static string PrefsFile => Path.Combine(Folder, "prefs.json");

    private static Dictionary<string, string> Data => _data ??= File.Exists(PrefsFile)
        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(PrefsFile)) ?? new Dictionary<string, string>()
        : new Dictionary<string, string>();

    internal static void Reload() => _data = null;

    public static void SetString(string key, string value) { Data[key] = value ?? ""; Save(); }
    public static string GetString(string key) => GetString(key, "");
    public static string GetString(string key, string defaultValue) => Data.TryGetValue(key, out var v) ? v : defaultValue;
    public static bool HasKey(string key) => Data.ContainsKey(key);

    public static void Save()
    {
        Directory.CreateDirectory(Folder);
        File.WriteAllText(PrefsFile, JsonConvert.SerializeObject(Data, Formatting.Indented));
    }
}
