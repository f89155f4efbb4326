using System;

/// <summary>
/// A stroke drawn on a page.
/// </summary>
public class AddLineCommand : Command
{
    public AddLineCommand(Action redo, Action undo) : base(redo, undo)
    {
    }
}
