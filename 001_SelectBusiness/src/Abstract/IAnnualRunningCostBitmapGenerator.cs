/*
 * Declares the contract for drawing annual running cost diagrams as bitmaps for a user and running
 * cost period, with the caller choosing the size, background colour and font.
 */
using System;
using System.Drawing;
using SelectBusiness.ViewModels;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Abstract
{
    public interface IAnnualRunningCostBitmapGenerator
    {
        /// <summary>
        /// Takes condensing-over-ambient, minimum condensing and comparison minimum values, plus a
        /// flag for showing the comparison.
        /// </summary>
        Bitmap GenerateDayNightTemperatureDiagram(Guid userId, Int32 width, Int32 height, Color backgroundColour, Font diagramFont, 
            double condOverAmbient, double minCondensing, double comparisonMinCondensing, RunningCostPeriod timePeriod, bool showComparison);

        Bitmap GenerateCustomLoadsDiagram(Guid userId, Int32 width, Int32 height, Color backgroundColour, Font diagramFont, double defaultDayLoad, double defaultNightLoadPercentage,
            RunningCostPeriod timePeriod);
    }
}
