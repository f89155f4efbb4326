using System;

/// <summary>
/// One step that can be undone and redone. It holds the two methods that do it.
/// </summary>
public abstract class Command
{
    private readonly Action redo;
    private readonly Action undo;

    protected Command(Action redo, Action undo)
    {
        this.redo = redo;
        this.undo = undo;
    }

    public void Redo()
    {
        redo();
    }

    public void Undo()
    {
        undo();
    }
}
