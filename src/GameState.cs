/// <summary>
/// The painter's current state, kept where every script can read it.
/// </summary>
public static class GameState
{
    public static State state;
}
