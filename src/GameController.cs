// Holds the game's state and tells its listeners when it changes.
public class GameController
{
    private static GameController _instance;

    public static GameController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameController();
            }
            return _instance;
        }
    }

    public GameState CurrentGameState { get; private set; }

    public event GameStateChangedEvent OnGameStateChangedEvent;

    public void ChangeGameState(GameState state, params object[] args)
    {
        CurrentGameState = state;
        if (OnGameStateChangedEvent != null)
        {
            OnGameStateChangedEvent(state, args);
        }
    }

    public delegate void GameStateChangedEvent(GameState state, params object[] args);
}
