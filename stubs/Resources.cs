// Stand-in for Unity's UnityEngine.Resources and TextAsset: text assets read from <Resources.Root>/Assets/Resources.
using System.IO;

namespace UnityEngine;

public static class Resources
{
    private static string _root;

    /// <summary>Host API: the project folder holding Assets/Resources; the working folder unless set.</summary>
    public static string Root { get => _root ?? Directory.GetCurrentDirectory(); set => _root = value; }

    /// <summary>Reads Assets/Resources/&lt;path&gt;.json or .txt as a TextAsset; null when missing or for other types.</summary>
    public static T Load<T>(string path) where T : Object
    {
        if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
        foreach (var ext in new[] { ".json", ".txt" })
        {
            var file = Path.Combine(Root, "Assets", "Resources", path + ext);
            if (File.Exists(file)) return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
        return null;
    }
}

public class TextAsset : Object
{
    public TextAsset() : this("") { }
    public TextAsset(string text) { this.text = text; }
    public string text { get; }
    public override string ToString() => text;
}
