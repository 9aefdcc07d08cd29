/// <summary>
/// Game speed settings, numbered as IngameUIManager.SetOption's options.
/// </summary>
public class TimeManager
{
    public enum GameTimeScale
    {
        // Option 2: the fast game.
        mulitple2 = 2
    }
}
