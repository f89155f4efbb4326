using System;

/// <summary>
/// A point of a saved stroke.
/// </summary>
[Serializable]
public class Vector3Serializer
{
    public float x;
    public float y;
    public float z;
}
