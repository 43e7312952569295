/*
 * Gives the partial App class a parameterless constructor that only calls the base constructor.
 */
using System.Windows;
using DataManager;
using SelectDesktop.Windows;

namespace SelectDesktop
{
    public partial class App
    {
        public App() : base()
        {
        }
    }
}
