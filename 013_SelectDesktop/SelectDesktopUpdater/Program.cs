using System.Diagnostics;
using System.IO;

namespace SelectDesktopUpdater
{
    /// <summary>
    /// Installs a downloaded software update. SoftwareUpdateBackgroundDownloader.StartSoftwareUpdateInstaller
    /// starts it with the program's path and the downloaded installer: it waits for the program to
    /// exit, runs the installer with Windows Installer and waits for it, then starts the program again.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string applicationPath = args[0];
            string installerPath = args[1];

            foreach (var program in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(applicationPath)))
                program.WaitForExit();

            using (var installer = Process.Start("msiexec", string.Format("/i \"{0}\"", installerPath)))
                installer.WaitForExit();

            Process.Start(applicationPath);
        }
    }
}
