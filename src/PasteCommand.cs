using System;

/// <summary>
/// Another page's lines pasted onto a page.
/// </summary>
public class PasteCommand : Command
{
    public PasteCommand(Action redo, Action undo) : base(redo, undo)
    {
    }
}
