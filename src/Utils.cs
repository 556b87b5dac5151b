using System.Globalization;

public static class Utils
{
    /// <summary>A time in seconds as minutes, seconds and hundredths: 83.456 gives "1:23.45".</summary>
    public static string ReturnTimeFloatAsFormattedString(float seconds)
    {
        int hundredths = (int)(seconds * 100f);
        int minutes = hundredths / 6000;
        hundredths -= minutes * 6000;
        return string.Format(CultureInfo.InvariantCulture, "{0}:{1:00}.{2:00}", minutes, hundredths / 100, hundredths % 100);
    }
}
