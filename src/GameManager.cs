/// <summary>
/// The game's state for the whole game, the same in every scene.
/// </summary>
public class GameManager
{
    public static readonly GameManager Instance = new GameManager();
    // The level being played; the first is 1.
    public int CurrentLevel = 1;
}
