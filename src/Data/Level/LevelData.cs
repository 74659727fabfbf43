/*
 * Holds one level's grid size, allowed player actions, time and score limits, and lists of placed
 * pieces, and moves it to and from JSON with Unity's JsonUtility. Save writes every serializable
 * public field to a file. Load reads the level back from a file path, and LoadFromResources reads
 * it from a TextAsset in a Resources folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Scripts.Data.Level
{
    [System.Serializable]
    public class LevelData
    {
        public string Name;
        public string LevelNumber;
        public int Columns;
        public int Rows;

        public bool CanRedirect;
        public bool CanMerge;
        public bool CanSplit;

        public float MaxTime = 60;
        public int MaxScore = 99999;

        public List<ToggleData> Toggles = new List<ToggleData>();
        public List<ColorSourceData> ColorSources = new List<ColorSourceData>();
        public List<ColorTargetData> ColorTargets = new List<ColorTargetData>();
        public List<InvertData> Inverts = new List<InvertData>();
        public List<BlackHoleData> BlackHoles = new List<BlackHoleData>();

        public List<EdgeData> Edges = new List<EdgeData>();
        public List<EdgeData> EdgesFinal = new List<EdgeData>();

        public void Save(string path)
        {
            // ToJson writes the public fields, including each list, on one line without
            // pretty-printing.
            string json = JsonUtility.ToJson(this);

            // FileMode.Create truncates an existing file, so no trailing text from a longer
            // earlier save is left after the new JSON.
            using (var sw = new StreamWriter(File.Open(path, FileMode.Create)))
                sw.Write(json);
        }

        public static LevelData Load(string path)
        {
            // The whole file is read into one string before JsonUtility parses it.
            using (var sr = new StreamReader(File.OpenRead(path)))
                return JsonUtility.FromJson<LevelData>(sr.ReadToEnd());
        }

        public static LevelData LoadFromResources(string path)
        {
            // The path is relative to a Resources folder and has no extension; if nothing is
            // found, textAsset is null and the next line throws.
            TextAsset textAsset = Resources.Load<TextAsset>(path);
            return JsonUtility.FromJson<LevelData>(textAsset.text);
        }
    }
}
