/*
 * Converts an in-memory image to a Base64 string. It saves the image in the requested format to a
 * memory stream and then encodes the resulting bytes.
 */
using System.IO;
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace SelectBusiness
{
    public static class ImageHelper
    {
        public static string ImageToBase64(Image image, System.Drawing.Imaging.ImageFormat format)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Convert Image to byte[]
                image.Save(ms, format);
                // ToArray returns the whole stream's contents no matter where the position is left
                // after Save.
                byte[] imageBytes = ms.ToArray();

                // Convert byte[] to Base64 String
                string base64String = Convert.ToBase64String(imageBytes);
                return base64String;
            }
        }
    }
}
