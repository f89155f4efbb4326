using System.Collections.Generic;

/// <summary>
/// A page's undo and redo stacks. Registering a new command drops what was undone before it;
/// undo or redo with nothing to take does nothing.
/// </summary>
public class CommandPool
{
    private readonly Stack<Command> undoStack = new Stack<Command>();
    private readonly Stack<Command> redoStack = new Stack<Command>();

    public void Register(Command command)
    {
        undoStack.Push(command);
        redoStack.Clear();
    }

    public void Undo()
    {
        if (undoStack.Count > 0)
        {
            Command command = undoStack.Pop();
            command.Undo();
            redoStack.Push(command);
        }
    }

    public void Redo()
    {
        if (redoStack.Count > 0)
        {
            Command command = redoStack.Pop();
            command.Redo();
            undoStack.Push(command);
        }
    }
}
