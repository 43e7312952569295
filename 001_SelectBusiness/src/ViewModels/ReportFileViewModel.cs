namespace SelectBusiness.ViewModels
{
    /// <summary>
    /// Model used to organize and inject the properties of a report file into an 
    /// appropriate data structure so that it can be easily extracted in the .aspx portion
    /// of the asp.net project and loaded into a report at the last second.
    /// </summary>
    public class ReportFileViewModel : ViewModelBase
    {
        /// <summary>
        /// Raw data of the file.
        /// </summary>
        public byte[] RawData { get; set; }

        /// <summary>
        /// The name of the file.
        /// </summary>
        public string Filename { get; set; }
        
        /// <summary>
        /// The mime type of the file.
        /// </summary>
        public string MimeType { get; set; }
    }
}
