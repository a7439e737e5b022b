public static class GameEngine
{
    /// <summary>
    /// The stage being played, from the scene name ("Stage01" gives 1); -1 outside the stages.
    /// </summary>
    public static int stage_num;
}
