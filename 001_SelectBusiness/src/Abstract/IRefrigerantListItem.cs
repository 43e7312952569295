namespace SelectBusiness.Abstract
{
    /// <summary>
    /// Name is the display text, and RefrigerantIndex identifies the refrigerant.
    /// </summary>
    public interface IRefrigerantListItem
    {
        /// <summary>
        /// The name to display for the refrigerant
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// The refrigerant index
        /// </summary>
        int RefrigerantIndex { get; set; }

        /// <summary>
        /// True if this item should be selected
        /// </summary>
        bool IsSelected { get; set; }
    }
}
