namespace src.Interfaces
{
    /// <summary>
    /// The building popup manager (PopupManager); callers hold the concrete class.
    /// </summary>
    public interface IPopupManager
    {
    }
}
