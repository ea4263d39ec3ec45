/// <summary>
/// Builds icon sprite names from a pattern and a key, e.g. ("Icon_Single_{0}", Gold) gives "Icon_Single_Gold".
/// </summary>
public static class IconKeyMap
{
    public static string Format(string format, object key)
    {
        return string.Format(format, key);
    }
}
