/// <summary>
/// The phases of one game: not started, running, won or lost.
/// </summary>
public enum GameState
{
    eNotStarted,
    eRunning,
    eWon,
    eLost
}
