public class CONSTANT
{
    /// <summary>
    /// The app version, used as the key of the update notice's seen flag, so each version shows it once.
    /// </summary>
    public const string BUNDLE_VERSION = "1.0";
}
