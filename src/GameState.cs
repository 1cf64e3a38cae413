public enum GameState
{
    MENU,
    GAMEPLAY,
    PAUSE,
    PRE_GAME_OVER,
}
