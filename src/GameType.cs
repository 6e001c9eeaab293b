/// <summary>
/// Where GameManager.Return(GameType) goes: Main leaves the current project for the phone app.
/// </summary>
public enum GameType
{
    Main
}
