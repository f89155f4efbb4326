using System;
using UnityEngine;

/// <summary>
/// A saved colour. Unity's Color is not written directly, so its parts are kept as floats.
/// </summary>
[Serializable]
public class ColorSerializer
{
    public float r;
    public float g;
    public float b;
    public float a;

    public Color Cl
    {
        get
        {
            return new Color(r, g, b, a);
        }
        set
        {
            r = value.r;
            g = value.g;
            b = value.b;
            a = value.a;
        }
    }
}
