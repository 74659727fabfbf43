// Stand-in for Unity's UnityEngine.Resources and TextAsset: text assets read from <Resources.Root>/Assets/Resources.
using System.IO;

namespace UnityEngine;

public static class Resources
{
    private static string _root;

    /// <summary>Host API: the project folder holding Assets/Resources; the working folder unless set.</summary>
    public static string Root { get => _root ?? Directory.GetCurrentDirectory(); set => _root = value; }

    /// <summary>Reads Assets/Resources/&lt;path&gt;.json as a TextAsset; null when missing or for other types.</summary>
    public static T Load<T>(string path) where T : Object
    {
        var file = Path.Combine(Root, "Assets", "Resources", path + ".json");
        if (!typeof(T).IsAssignableFrom(typeof(TextAsset)) || !File.Exists(file)) return null;
        return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
    }
}

public class TextAsset : Object
{
    public TextAsset(string text) { this.text = text; }
    public string text { get; }
    public override string ToString() => text;
}
