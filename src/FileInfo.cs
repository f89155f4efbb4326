using System;

/// <summary>
/// One entry of the save list: the drawing's file, its thumbnail and the version that wrote it.
/// </summary>
[Serializable]
public class FileInfo
{
    public string fileName;
    public string picName;
    public int mainVersion;
    public int subVersion;
    public int releaseNum;
}
