/// <summary>
/// Round flags. They are static, so they survive scene reloads: a revive, bonus round or replay sets them
/// before reloading scene 0 and GameManager.DoReset reads them.
/// </summary>
public class GlobalData
{
    public static bool isToStart;
    public static bool isInGamePlay;
    public static bool isGameOver;
    public static bool isInBonusRound;
    public static bool isInRevive;
    public static bool isToReplay;
    public static bool isInPause;
    public static bool isInTutorial;
}
