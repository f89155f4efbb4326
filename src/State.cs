/// <summary>
/// What the painter is doing; Painter.Update switches on it.
/// </summary>
public enum State
{
    stop,
    play,
    save,
    draw,
    canvasOp,
    export
}
