using System.Globalization;

/// <summary>
/// Number formatting for the UI.
/// </summary>
public static class IntString
{
    static readonly NumberFormatInfo spaced = new NumberFormatInfo { NumberGroupSeparator = " " };

    /// <summary>Groups thousands with spaces: 1234567 gives "1 234 567", -1234 gives "-1 234".</summary>
    public static string Int2StringSorted(int value)
    {
        return value.ToString("#,0", spaced);
    }

    /// <summary>One decimal with a dot: 12.34 gives "12.3".</summary>
    public static string Int2FloatTypeStr(float value)
    {
        return value.ToString("0.0", CultureInfo.InvariantCulture);
    }
}
