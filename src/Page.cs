using System;
using System.Collections.Generic;

/// <summary>
/// One saved page with its lines.
/// </summary>
[Serializable]
public class Page
{
    public List<Line> lines = new List<Line>();
}
