using System.IO;
using UnityEngine;

/// <summary>
/// The version, the save list's file name and where the pages and their cameras stand.
/// </summary>
public static class GameInfo
{
    public const int _mainVersion = 1;
    public const int _subVersion = 0;
    public const int _releaseNum = 0;

    private const string SaveFileListName = "SaveFileList";

    // Each page camera stands at its page's offset, so the current and last cameras see the
    // current page and its onion skin; a hidden page is seen by neither.
    public static readonly Vector3 CurrentPageOffset = new Vector3(1000, 0, 0);
    public static readonly Vector3 LastPageOffset = new Vector3(2000, 0, 0);
    public static readonly Vector3 HidePageOffset = new Vector3(3000, 0, 0);
    public static readonly Vector2 CurrentCamOffset = CurrentPageOffset;
    public static readonly Vector2 LastCamOffset = LastPageOffset;

    /// <summary>
    /// The save list of this version.
    /// </summary>
    public static string GetLatestSaveFileListFileName()
    {
        return SaveFileListName + "_" + _mainVersion + "_" + _subVersion + "_" + _releaseNum + ".dat";
    }

    /// <summary>
    /// The name of a save list of any version in the data folder, or null when none is left.
    /// </summary>
    public static string SearchSaveFileList()
    {
        string[] files = Directory.GetFiles(Application.persistentDataPath, SaveFileListName + "_*");
        return files.Length > 0 ? Path.GetFileName(files[0]) : null;
    }
}
