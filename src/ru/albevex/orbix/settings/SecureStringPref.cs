namespace ru.albevex.hec.prefs
{
    /// <summary>
    /// A string kept in local preferences (the tutorial's saved step); the tutorial only names it.
    /// </summary>
    public class SecureStringPref
    {
    }
}
