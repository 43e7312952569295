// Stand-in for the ExtendedButton assembly: its image button is a plain WPF button.
using System.Windows.Controls;

namespace ExtendedButton
{
    public class ImageButton : Button
    {
    }
}
