/// <summary>
/// Member names are the suffixes of Android's permission constants.
/// </summary>
public enum AndroidPermission
{
    WRITE_EXTERNAL_STORAGE
}
