/// <summary>
/// The levels, and the level being played.
/// </summary>
public static class GlobalStatic
{
    public static int TLevel;
    public static string[] Levels;
    public static int MaxLevel;

    /// <summary>
    /// Each level: 100 target characters, row j = 0 (bottom) first, then its operations.
    /// </summary>
    public static void InitLevels()
    {
        Levels = new[]
        {
            // A rectangle: one add.
            "0000000000" + "0000000000" + "0000000000" + "0011111000" + "0011111000" +
            "0011111000" + "0011111000" + "0000000000" + "0000000000" + "0000000000" + "+",
            // A frame: add the outer square, subtract the inner one.
            "0000000000" + "0000000000" + "0011111100" + "0010000100" + "0010000100" +
            "0010000100" + "0010000100" + "0011111100" + "0000000000" + "0000000000" + "+-",
            // Two overlapping squares: add one, xor the other.
            "0000000000" + "0111110000" + "0111110000" + "0111110000" + "0111001110" +
            "0111001110" + "0000111110" + "0000111110" + "0000111110" + "0000000000" + "+*"
        };
        MaxLevel = Levels.Length - 1;
    }
}
