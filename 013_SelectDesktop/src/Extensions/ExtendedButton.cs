using System.Windows.Controls;

namespace SelectDesktop.Extensions
{
    /// <summary>
    /// Button whose handlers read the item it acts on from its Tag.
    /// </summary>
    public class ExtendedButton : Button
    {
    }
}
