using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// Every method returns a Bitmap, which is IDisposable, so callers should dispose it. The
    /// with-key variant draws its key to the right of the envelope, so the image is wider than
    /// width.
    /// </summary>
    public interface IEnvelopeBitmapGenerator
    {
        /// <summary>
        /// envelopeVisibility is keyed by the int envelope index, and its bool value chooses
        /// whether that envelope is shown or hidden.
        /// </summary>
        Bitmap GetEnvelopeImageForCurrentProject(Guid userId, Int32 width, Int32 height, Color backgroundColour, Font envelopeFont, Bitmap refTypeIcon, bool showOpCondsPoint, 
            Dictionary<int, bool> envelopeVisibility);

        /// <summary>
        /// Takes isAhri directly and has no refrigerant icon or visibility map.
        /// </summary>
        Bitmap GetDataSheetEnvelopeImageForCurrentProject(Guid userId, Int32 width, Int32 height, Color backgroundColour, Font envelopeFont, bool isAhri);
        
        /// <summary>
        /// Generates an image of the current envelopes with a key for the current project
        /// </summary>
        /// <param name="userId">The ID of the Select user generating the envelopes</param>
        /// <param name="width">The width of the envelope image – note that the image will have a key to the right of the envelope image so the total image is wider than this value</param>
        /// <param name="height">The height of the image</param>
        /// <param name="backgroundColour">The background colour for the image</param>
        /// <param name="envelopeFont">The font to use in the image</param>
        /// <param name="refTypeIcon">The icon for the currently selected refrigerant type</param>
        /// <param name="showOpCondsPoint">True will show the current operating condition points on the image. False will not show them</param>
        /// <param name="envelopeVisibility">A dictionary that represents which envelopes should be rendered in the image. The keys represents EnvelopeIndex and the value determines hide/show</param>
        /// <param name="envelopeKey">The envelope key view model</param>
        /// <param name="languageTranslator">The language translator</param>
        /// <param name="language">The language of the envelope key</param>
        /// <returns>The reuqested image</returns>
        Bitmap GetEnvelopeImageForCurrentProjectWithKey(Guid userId, Int32 width, Int32 height, Color backgroundColour, Font envelopeFont, Bitmap refTypeIcon, bool showOpCondsPoint, 
            Dictionary<int, bool> envelopeVisibility, EnvelopeKeyViewModel envelopeKey, ILanguageProvider languageTranslator, string language);
    }
}
