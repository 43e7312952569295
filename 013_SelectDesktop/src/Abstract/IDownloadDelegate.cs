namespace SelectDesktop.Abstract
{
    /// <summary>
    /// Told by a data download how far it has come; read by the window that shows it.
    /// </summary>
    public interface IDownloadDelegate
    {
        long DataDownloadSize { get; set; }

        long DataDownloadedBytes { get; set; }

        bool DataDownloadComplete { get; set; }
    }
}
