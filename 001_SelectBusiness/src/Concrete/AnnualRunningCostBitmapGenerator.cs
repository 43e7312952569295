/*
 * Renders two bar diagrams into bitmaps: hourly temperature intervals in °C with
 * condensing-temperature lines, and custom loads in kW for a day or night period. Each public
 * Generate method stores the size, font and background colour in fields and fetches its view model
 * from the factory. It returns a blank bitmap when that view model is null. Otherwise the matching
 * Draw method fixes the Y range in steps of 5 and the X range from 0 to the maximum hours. It then
 * calls DrawAxes, which sets the plot rectangle that scale needs, and only after that draws the
 * bars. All ranges live in instance fields that each call overwrites and the helpers read.
 */
using System;
using System.Drawing;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
    public class AnnualRunningCostBitmapGenerator : IAnnualRunningCostBitmapGenerator
    {
        /// <summary>
        /// Pixel rectangle of the plot area inside the margins. DrawAxes sets it and scale reads
        /// it, so it must be set before any point is scaled.
        /// </summary>
        private Rectangle _plot;

        /// <summary>
        /// Graph-unit ranges that scale maps onto _plot. The Draw methods set them before DrawAxes
        /// and the bar drawing run.
        /// </summary>
        private int _yStart;
        private int _yEnd;
        private int _xStart;
        private int _xEnd;
        private int _imageWidth ;
        private int _imageHeight;

        private Color _backgroundColour;

        /// <summary>
        /// Pixel margins around the plot. The left one leaves room for the Y-axis numbers and title
        /// drawn to the left of the axis.
        /// </summary>
        private int _topMargin = 8;
        private int _leftMargin = 30;
        private int _rightMargin = 5;
        private int _bottomMargin = 5;

        private Font _font;

        private IViewModelFactory _viewModelFactory;
        private IViewModelFactory ViewModelFactory
        {
            get { return _viewModelFactory; }
        }

        public AnnualRunningCostBitmapGenerator(IViewModelFactory viewModelFactory)
        {
            _viewModelFactory = viewModelFactory;
        }

        /// <summary>
        /// Copies the drawing settings into fields for the helpers. If the factory returns no data,
        /// the result is an empty bitmap of the requested size.
        /// </summary>
        public Bitmap GenerateDayNightTemperatureDiagram(Guid userId, int width, int height, Color backgroundColour, Font diagramFont, double condOverAmbient, double minCondensing, double comparisonMinCondensing, RunningCostPeriod timePeriod, bool showComparison)
        {
            _font = diagramFont;
            _backgroundColour = backgroundColour;
            _imageWidth = width;
            _imageHeight = height;

            DayNightViewModel data = ViewModelFactory.GetTemperatureDataForCurrentProject(userId, timePeriod, condOverAmbient, minCondensing, comparisonMinCondensing);
            if (data != null)
            {
                return DrawTemperatureIntervalGraph(data, showComparison);
            }

            return new Bitmap(width, height);
        }

        /// <summary>
        /// Maps graph units linearly onto _plot, with Y inverted so _yStart sits on the plot
        /// bottom. For a 300x200 image, _plot is (30, 8, 265, 187). With X 0 to 24, x=6 gives 30 +
        /// round(66.25) = 96. With Y -20 to 35, y=0 gives 195 - round(68.0) = 127.
        /// </summary>
        private Point scale(double x, double y)
        {
            Point point = new Point();
            ////Convert from "graph units" into pixels
            point.X = _plot.Left + (int)Math.Round((x - _xStart) * (_plot.Right - _plot.Left) / (_xEnd - _xStart));
            point.Y = _plot.Bottom - (int)Math.Round((y - _yStart) * (_plot.Bottom - _plot.Top) / (_yEnd - _yStart));

            return point;
        }

        private Bitmap DrawTemperatureIntervalGraph(DayNightViewModel dayNightData, bool showComparison)
        {
            int yAxisNumberInterval = 20;
            Bitmap bitmap = new Bitmap(_imageWidth, _imageHeight);

            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.Clear(_backgroundColour);
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            SolidBrush brush = new SolidBrush(_backgroundColour);
            graphics.FillRectangle(brush, 0, 0, _imageWidth, _imageHeight);
            brush.Dispose();

            // Work out Y start
            _yStart = 0;
            // Steps down in 5s from zero until _yStart is a multiple of 5 at or below the minimum,
            // so MinTemp -17.4 gives -20.
            while (_yStart > dayNightData.MinTemp)
            {
                _yStart = _yStart - 5;
            }

            // Raises the start for a positive minimum, using the truncated minimum. MinTemp 12.3
            // gives 0, 5, 10 and stops at 10, so the start stays at or below the minimum.
            while (_yStart <= (int)dayNightData.MinTemp - 5)
            {
                _yStart = _yStart + 5;
            }

            // The equality test forces at least one step of 5. This keeps the range non-zero, so
            // scale never divides by zero even when MaxTemp is not above _yStart.
            _yEnd = _yStart;
            // With _yStart -20 and MaxTemp 32.6, this stops at 35.
            while (_yEnd < dayNightData.MaxTemp || _yEnd == _yStart)
            {
                _yEnd = _yEnd + 5;
            }

            // Intervals are laid side by side from hour 0, so the X axis spans 0 to MaxHours.
            _xStart = 0;
            _xEnd = dayNightData.MaxHours;

            // A range under 30 degrees labels every 10. A wider one labels every 20, and DrawAxes
            // then draws no minor ticks.
            yAxisNumberInterval = 20;
            if (_yEnd < _yStart + 30)
            {
                yAxisNumberInterval = 10;
            }

            // Must come before the bar drawing because it sets _plot, which scale uses.
            DrawAxes(ref graphics, "°C", yAxisNumberInterval);

            DrawCondensingAboveAmbient(ref graphics, dayNightData, false);
            if (showComparison)
            {
                DrawCondensingAboveAmbient(ref graphics, dayNightData, true);
            }

            // The bars are painted after the condensing lines, so any line segment inside a bar's
            // area is covered by that bar's fill.
            DrawTemperatureGraph(ref graphics, dayNightData);

            graphics.Dispose();

            return bitmap;
        }

        /// <summary>
        /// Lays out the plot rectangle, fills it white and draws the unit title at the top left. It
        /// puts a labelled tick at each multiple of yAxisNumberInterval, stepping through the range
        /// in 5s. Finally it draws both axis lines.
        /// </summary>
        protected void DrawAxes(ref Graphics graphics, string yAxisTitle, int yAxisNumberInterval)
        {
            ////Convert the image dimensions into a rectangle that we can draw the part of the axes for to 
            _plot = new Rectangle(_leftMargin, _topMargin, _imageWidth - (_leftMargin + _rightMargin), _imageHeight - (_topMargin + _bottomMargin));

            //'Work out the height of a number so that we can apply the correct (messy) offset to line up with the tick marks
            int halfLetterOffset = (int)((_font.GetHeight()) / 1.9);

            // Covers exactly the _plot area, so the plot background is white whatever the image
            // background is.
            graphics.FillRectangle(Brushes.White, _leftMargin, _topMargin, _imageWidth - _rightMargin - _leftMargin, _imageHeight - _topMargin - _bottomMargin);

            //'Draw the Y axis title
            SizeF stringSize = graphics.MeasureString(yAxisTitle, _font);
            graphics.DrawString(yAxisTitle, _font, Brushes.Black, _plot.Left - (stringSize.Width + 5), 5);

            //'Draw the ticks and numbers on the Y axis
            for (int y = _yStart; y <= _yEnd; y += 5)
            {
                Point point = scale(0, y);
                int remainder;
                Math.DivRem(y, yAxisNumberInterval, out remainder);

                // A step is labelled only when it divides evenly by the interval and sits below
                // the title. With -20 to 35 and interval 20, labels appear at -20, 0 and 20. C#
                // remainders keep the sign, so -10 gives -10 and is not labelled.
                if (remainder == 0 && point.Y > (10 + stringSize.Height))
                {
                    graphics.DrawLine(Pens.Black, _plot.Left - 3, point.Y, _plot.Left, point.Y);
                    int numberWidth = (int)graphics.MeasureString(y.ToString(), _font).Width;
                    graphics.DrawString(y.ToString(), _font, Brushes.Black, (float)_plot.Left - (float)(numberWidth + 5), (float)(point.Y - halfLetterOffset));
                }
                else if (yAxisNumberInterval < 20)
                {
                    // Unlabelled steps get a 1-pixel minor tick only when labels come every 10 or
                    // fewer units.
                    graphics.DrawLine(Pens.Black, _plot.Left - 1, point.Y, _plot.Left, point.Y);
                }
            }

            //'Draw the axes lines
            graphics.DrawLine(Pens.Black, _leftMargin, _plot.Bottom, _imageWidth - _rightMargin, _plot.Bottom);
            graphics.DrawLine(Pens.Black, _plot.Left, _topMargin, _plot.Left, _imageHeight - _bottomMargin);
        }

        /// <summary>
        /// Blends from blue at -20 or below to red at 40 or above, with green fixed at 0. Red
        /// climbs until 15 and blue falls after it, so 15 gives (255,0,255). A temperature of 0
        /// gives (145,0,255) and 30 gives (255,0,102).
        /// </summary>
        private Color GetColourForTemperature(double temp)
        {
            if (temp <= -20)
            {
                return Color.Blue;
            }

            if (temp >= 40)
            {
                return Color.Red;
            }

            double b = 255;

            if (temp > 15)
            {
                b = (((40 - temp) / 25) * 255);
            }

            double r = 255;
            if (temp < 15)
            {
                r = (((20 + temp) / 35) * 255);
            }

            return Color.FromArgb(255, (int)r, 0, (int)b);
        }

        /// <summary>
        /// Draws a step line at each interval's condensing temperature, or its comparison
        /// temperature, across that interval's hours. Vertical connectors join the end of each
        /// segment to the start of the next.
        /// </summary>
        private void DrawCondensingAboveAmbient(ref Graphics graphics, DayNightViewModel temperatureData, bool isComparison)
        {
            Pen seperatorPen = new Pen(Color.FromArgb(255, 128, 0, 128));

            int start = 0;
            Point lastEnd = Point.Empty;
            foreach (TemperatureIntervalViewModel interval in temperatureData.TemperatureIntervals)
            {
                double condTemp = interval.CondTemp;
                if (isComparison)
                {
                    condTemp = interval.ComparisonCondTemp;
                }

                // end and mid are the right and left ends of this interval's horizontal segment.
                // start is the running total of hours so far.
                Point end = scale(start + interval.NumberOfHours, condTemp);
                Point mid = scale(start, condTemp);
                // No connector is drawn before the first interval, nor from a previous end that
                // scaled above the image top.
                if (start > 0 && lastEnd.Y >= 0)
                {
                    graphics.DrawLine(seperatorPen, lastEnd, mid);
                }

                // In the comparison pass, a horizontal segment is drawn only where the comparison
                // value differs from the main one, so matching stretches show a single line.
                if ((!isComparison) || (!interval.CondTemp.Equals(interval.ComparisonCondTemp)))
                {
                    // The Y range comes from MinTemp and MaxTemp only, so a condensing value can
                    // scale to a negative pixel Y. Such segments are skipped.
                    if (mid.Y >= 0)
                    {
                        graphics.DrawLine(seperatorPen, mid, end);
                    }
                }

                lastEnd = end;

                start += interval.NumberOfHours;
            }

            seperatorPen.Dispose();
        }

        /// <summary>
        /// Fills one bar per interval from its temperature down to the plot bottom, coloured by
        /// GetColourForTemperature and outlined in navy.
        /// </summary>
        private void DrawTemperatureGraph(ref Graphics graphics, DayNightViewModel temperatureData)
        {
            Pen seperatorPen = new Pen(Color.FromArgb(255, 0, 0, 128));

            int start = 0;
            SolidBrush brush = new SolidBrush(Color.Blue);
            foreach (TemperatureIntervalViewModel interval in temperatureData.TemperatureIntervals)
            {
                Point pointA = scale(start, interval.TemperatureInterval);
                // Only pointB.X is used. The bar height comes from _plot.Bottom instead of from
                // this point's Y.
                Point pointB = scale(start + interval.NumberOfHours, temperatureData.MinTemp);

                brush = new SolidBrush(GetColourForTemperature(interval.TemperatureInterval));

                graphics.FillRectangle(brush, new Rectangle(pointA.X, pointA.Y, pointB.X - pointA.X, _plot.Bottom - pointA.Y));

                graphics.DrawRectangle(seperatorPen, new Rectangle(pointA.X, pointA.Y, pointB.X - pointA.X, _plot.Bottom - pointA.Y));

                start += interval.NumberOfHours;
            }

            seperatorPen.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Same flow as the temperature diagram. The period is not passed to the factory but is
        /// used later to pick day or night values.
        /// </summary>
        public Bitmap GenerateCustomLoadsDiagram(Guid userId, int width, int height, Color backgroundColour, Font diagramFont, double defaultDayLoad, double defaultNightLoadPercentage, RunningCostPeriod timePeriod)
        {
            _font = diagramFont;
            _backgroundColour = backgroundColour;
            _imageWidth = width;
            _imageHeight = height;

            CustomLoadsViewModel data = ViewModelFactory.GetCustomLoadsForCurrentProject(userId, defaultDayLoad, defaultNightLoadPercentage);
            if (data != null)
            {
                return DrawCustomLoadsDiagram(data, timePeriod);
            }

            return new Bitmap(width, height);
        }

        /// <summary>
        /// Fits the Y range to the capacities of the chosen period, picks a label interval from the
        /// range's size, then draws the axes and bars.
        /// </summary>
        private Bitmap DrawCustomLoadsDiagram(CustomLoadsViewModel customLoads, RunningCostPeriod timePeriod)
        {
            int yAxisNumberInterval = 500;
            Bitmap bitmap = new Bitmap(_imageWidth, _imageHeight);

            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.Clear(_backgroundColour);
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            SolidBrush brush = new SolidBrush(_backgroundColour);
            graphics.FillRectangle(brush, 0, 0, _imageWidth, _imageHeight);
            brush.Dispose();

            // Work out Y start
            _yStart = 0;
            // For a minimum of 237.8, the first loop does not run (0 >= 242 is false). The second
            // steps up to 235, the last multiple of 5 at or below the truncated minimum minus 5.
            while (_yStart >= (int)customLoads.GetMinCapacity(timePeriod) + 5)
            {
                _yStart = _yStart - 5;
            }

            while (_yStart <= (int)customLoads.GetMinCapacity(timePeriod) - 5)
            {
                _yStart = _yStart + 5;
            }

            _yEnd = _yStart;
            // A maximum of 612.4 above a start of 235 ends at 615, giving a range of 380.
            while (_yEnd < customLoads.GetMaxCapacity(timePeriod) || _yEnd == _yStart)
            {
                _yEnd = _yEnd + 5;
            }

            _xStart = 0;
            _xEnd = (int)customLoads.MaxHours(timePeriod);

            // Work out the Y interval for the axis
            int yAxisRange = _yEnd - _yStart;
            // The checks cascade, so the last one that matches wins. A range of 2000 or more gives
            // 500, 500-1999 gives 100, 200-499 gives 50, 90-199 gives 20, 40-89 gives 10 and under
            // 40 gives 5. A range of 380 gets 50.
            yAxisNumberInterval = 500;
            if (yAxisRange < 2000)
            {
                yAxisNumberInterval = 100;
            }

            if (yAxisRange < 500)
            {
                yAxisNumberInterval = 50;
            }

            if (yAxisRange < 200)
            {
                yAxisNumberInterval = 20;
            }

            if (yAxisRange < 90)
            {
                yAxisNumberInterval = 10;
            }

            if (yAxisRange < 40)
            {
                yAxisNumberInterval = 5;
            }

            DrawAxes(ref graphics, "kW", yAxisNumberInterval);

            DrawCustomLoads(ref graphics, customLoads, timePeriod);

            graphics.Dispose();

            return bitmap;
        }

        /// <summary>
        /// Draws yellow bars with black outlines, side by side along the X axis. Each bar is as
        /// wide as the interval's day or night hours and reaches from its load down to the plot
        /// bottom.
        /// </summary>
        private void DrawCustomLoads(ref Graphics graphics, CustomLoadsViewModel customLoads, RunningCostPeriod timePeriod)
        {
            int start = 0;
            foreach (CustomLoadIntervalViewModel interval in customLoads.Intervals)
            {
                // The day period uses DayLoad. The night period uses DayLoad scaled by
                // NightLoadPercentage divided by 100.
                decimal load = timePeriod == RunningCostPeriod.Day ? interval.DayLoad : interval.DayLoad * (interval.NightLoadPercentage / 100);
                int hours = timePeriod == RunningCostPeriod.Day ? (int)interval.DayHours : (int)interval.NightHours;

                // The load is truncated to whole units before scaling, and the hours were
                // truncated above.
                Point topLeft = scale(start, (int)load);
                Point bottomRight = scale(start + hours, customLoads.GetMinCapacity(timePeriod));

                graphics.FillRectangle(Brushes.Yellow, new Rectangle(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, _plot.Bottom - topLeft.Y));
                graphics.DrawRectangle(Pens.Black, new Rectangle(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, _plot.Bottom - topLeft.Y));

                start += hours;
            }
        }
    }
}
