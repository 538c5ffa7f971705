/// <summary>
/// Carries the menu's choices into the game scene and the round's result into the end scenes.
/// </summary>
public static class StaticClass
{
    public static bool versusMode;
    public static bool hardCoreMode;
    public static int playersSelected;
    /// <summary>
    /// Money at the end of a round that is not versus.
    /// </summary>
    public static int amount;
    /// <summary>
    /// Each team's money at the end of a versus round.
    /// </summary>
    public static int[] versusMoneyAmounts = new int[2];
    /// <summary>
    /// The character model each of the four players chose, by index.
    /// </summary>
    public static int[] charactersSelected = new int[4];
}
