public class CONSTRAIN
{
    /// <summary>
    /// Game overs before the first rate prompt, and how many more each "later" waits.
    /// </summary>
    public const int RATE_GAME_PLAY_COUNT = 5;

    public const int SCORE_TO_SHOW_WOW = 50;
}
