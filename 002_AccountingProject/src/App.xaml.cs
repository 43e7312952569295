using System.Windows;

namespace AccountingProject
{
    /// <summary>
    /// The program starts at the main window, whose navigation frame holds the pages.
    /// </summary>
    public partial class App : Application
    {
    }
}
