using System;
using System.Collections.Generic;

/// <summary>
/// One saved stroke: the points and look of its LineRenderer.
/// </summary>
[Serializable]
public class Line
{
    public List<Vector3Serializer> positions;
    public ColorSerializer startColor = new ColorSerializer();
    public ColorSerializer endColor = new ColorSerializer();
    public float startWidth;
    public float endWidth;
}
