// Stand-in for the UI_FileBrowser asset: lists the .json files of a folder and returns the one the user picks.
using System.IO;
using System.Linq;
using UnityEngine;

public class UI_FileBrowser : MonoBehaviour
{
    public GameObject FileBrowserWindow;
    private string _path;

    /// <summary>The folder last opened and its .json file names, sorted.</summary>
    public string Folder { get; private set; }
    public string[] Files { get; private set; } = new string[0];

    public void Open(string folder)
    {
        Folder = folder;
        _path = null;
        Files = Directory.Exists(folder)
            ? Directory.GetFiles(folder, "*.json").Select(Path.GetFileName).OrderBy(f => f, System.StringComparer.Ordinal).ToArray()
            : new string[0];
        if (FileBrowserWindow != null) FileBrowserWindow.SetActive(true);
    }

    public void Cancel()
    {
        if (FileBrowserWindow != null) FileBrowserWindow.SetActive(false);
    }

    /// <summary>Host API: the user picks (or, to save, names) a file of the open folder; closes the window.</summary>
    public void Pick(string fileName)
    {
        _path = Path.Combine(Folder ?? "", fileName);
        Cancel();
    }

    /// <summary>The picked path once, then null.</summary>
    public string GetPath()
    {
        var path = _path;
        _path = null;
        return path;
    }
}
