public static class StringUtils
{
    public static string LinkText(params string[] texts)
    {
        return string.Concat(texts);
    }

    /// <summary>
    /// Text that is not a whole number gives Global.INVALID_INT.
    /// </summary>
    public static int StringToInt(string text)
    {
        int value;
        return int.TryParse(text, out value) ? value : Global.INVALID_INT;
    }
}
