namespace SelectBusiness.Abstract
{
    /// <summary>
    /// Contract to listen to the language changed event
    /// </summary>
    public interface ILanguageChangedEventListener
    {
        /// <summary>
        /// Informs the event listener that the language has changed and they need to take appropriate action
        /// </summary>
        void InformLanguageChanged();
    }
}
