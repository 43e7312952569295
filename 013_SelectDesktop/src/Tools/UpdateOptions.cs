namespace SelectDesktop.Tools
{
    /// <summary>
    /// Holds no members.
    /// </summary>
    public class UpdateOptions
    {
    }
}
