using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pen button's panel. Its scrollbar sets the pen width, from minWidth to maxWidth.
/// </summary>
public class PenColor : MonoBehaviour
{
    public Scrollbar scrollbar;
    public Painter painter;
    public float minWidth = 0.002f;
    public float maxWidth = 0.05f;

    public void OnPenSizeChanged()
    {
        painter.scrollbar_value = scrollbar.value;
        painter.line_width = Mathf.Lerp(minWidth, maxWidth, scrollbar.value);
    }
}
