// Stand-in for Smith.WPF.HtmlEditor: an editor whose ContentHtml holds the HTML typed into it
// (a text box of the HTML source; no formatting toolbar).
using System.Windows.Controls;

namespace Smith.WPF.HtmlEditor
{
    public class HtmlEditor : TextBox
    {
        public HtmlEditor()
        {
            AcceptsReturn = true;
        }

        public string ContentHtml
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
