using System;
using System.Collections.Generic;

/// <summary>
/// A saved drawing, its pages in order.
/// </summary>
[Serializable]
public class Save
{
    public List<Page> pages = new List<Page>();
}
