using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One page of the flipbook: its GameObject, the lines on it and its undo history. Undone lines
/// wait hidden in lines_undo. A paste keeps the page and line list it replaced in pages_undo and
/// liness_undo, and undo moves them to the redo lists.
/// </summary>
public class PageObj
{
    public GameObject page;
    public List<GameObject> lines = new List<GameObject>();
    public List<GameObject> lines_undo = new List<GameObject>();
    public List<GameObject> pages_undo = new List<GameObject>();
    public List<GameObject> pages_redo = new List<GameObject>();
    public List<List<GameObject>> liness_undo = new List<List<GameObject>>();
    public List<List<GameObject>> liness_redo = new List<List<GameObject>>();
    public CommandPool commandPool = new CommandPool();
    public int sortingOrder;

    /// <summary>
    /// The new page starts where the current-page camera looks.
    /// </summary>
    public PageObj()
    {
        page = new GameObject("Page");
        page.transform.position = GameInfo.CurrentPageOffset;
    }

    public void AddLine(GameObject line)
    {
        lines.Add(line);
    }
}
