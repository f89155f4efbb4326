using System;
using System.Collections.Generic;

/// <summary>
/// The save list, one entry a saved drawing.
/// </summary>
[Serializable]
public class SaveFile
{
    public List<FileInfo> fileList = new List<FileInfo>();
}
