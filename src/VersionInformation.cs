/// <summary>
/// The game versions a LAN session deals with: the version this build reports to clients, the
/// version its server reported (empty until a server asks), and the lowest version among the
/// session's peers, which limits the features everyone may use.
/// </summary>
public static class VersionInformation
{
    public static string currentLiveVersion = "1.7";
    public static string minClientVersion = "1.7";
    public static string serverVersion = string.Empty;
}
