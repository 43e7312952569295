namespace SelectBusiness.SelectObjects.Interfaces
{
    /// <summary>
    /// Subclasses fill the given container and report the outcome as a bool.
    /// </summary>
    public abstract class SelectDataLoader
    {
        public abstract bool LoadData(IDataContainer dataContainer);
    }
}
