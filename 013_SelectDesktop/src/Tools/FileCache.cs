/*
 * Loads every .jpg in the Overview\Pictures folder beside the application into in-memory WPF
 * images at construction, keyed by file name without extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using SelectBusiness.ViewModels;
using SelectBusiness.Concrete;
using SelectBusiness.Abstract;

namespace SelectDesktop.Tools
{
    public class FileCache
    {
        public Dictionary<string, BitmapImage> OverviewImages { get; private set; }

        public Dictionary<string, Stream> PdfDrawings { get; private set; }

        public FileCache()
        {
            SetupOverviewImages();
        }

        private void SetupOverviewImages()
        {
            OverviewImages = new Dictionary<string, BitmapImage>();

            var path = AppDomain.CurrentDomain.BaseDirectory + "Overview\\Pictures\\";
            if(Directory.Exists(path))
            {
                var files = Directory.GetFiles(path);
                foreach(var file in files)
                {
                    if(file.EndsWith(".jpg"))
                    {
                        // Each picture is re-encoded as BMP into a memory stream and handed to a
                        // BitmapImage; the EndsWith check is case-sensitive, so .JPG files are
                        // skipped.
                        var bitmap = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(file); //load the image file
                        using (var memStream = new MemoryStream())
                        {
                            bitmap.Save(memStream, System.Drawing.Imaging.ImageFormat.Bmp);
                            memStream.Position = 0;
                            var bitmapImage = new BitmapImage();
                            bitmapImage.BeginInit();
                            bitmapImage.StreamSource = memStream;
                            // OnLoad makes EndInit read the whole stream, so the image stays
                            // usable after the using block disposes it.
                            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                            bitmapImage.EndInit();

                            // The key drops the folder and the extension:
                            // ...\Overview\Pictures\pump.jpg becomes pump.
                            OverviewImages[file.Substring(0,file.LastIndexOf(".")).Replace(path,string.Empty)] = bitmapImage;
                        }

                    }
                }
            }
        }
    }
}
