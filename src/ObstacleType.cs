/// <summary>
/// Three obstacle kinds; by declaration order their values are 0, 1 and 2.
/// </summary>
public enum ObstacleType
{
    ZIG_ZAG,
    ZIG_ZAG_2,
    RANDOM_ROTATION
}
