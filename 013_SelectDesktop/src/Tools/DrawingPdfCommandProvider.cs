/*
 * Extends the PdfViewer command provider with one extra command, MyVoidCommand. The command is
 * built on first read, then the same instance is returned, and invoking it runs SomeMethod.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.PdfViewer;

namespace SelectDesktop.Tools
{
    public class DrawingPdfCommandProvider : PdfCommandProvider
    {
        private ICommand _myVoidCommand;

        public ICommand MyVoidCommand
        {
            get
            {
                if (_myVoidCommand == null)
                    _myVoidCommand = new DelegateCommand(SomeMethod);
                return _myVoidCommand;
            }
        }

        private void SomeMethod()
        {
        }
    }
}
