/*
 * Draws compressor operating-envelope charts as GDI+ bitmaps, optionally with a legend beside
 * them. Each public method stores the size, background and font in instance fields and fetches an
 * envelope collection from the view model factory. When the collection holds solid or dashed
 * envelopes, the method rounds the condensing and evaporating limits outward to grid steps of 10
 * and 5. DrawAxes then fixes the plot rectangle that scale depends on, DrawEnvelopes paints the
 * curves over it, and a red cross can mark the operating point. The keyed variant gives the chart
 * all but the rightmost 300 pixels and stacks translated legend rows there.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace SelectBusiness.Concrete
{
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.Linq;

    using SelectBusiness.Abstract;
    using SelectBusiness.ViewModels;

    /// <summary>
    /// All layout and scaling state lives in instance fields that every render call overwrites, so
    /// calls on one instance must not overlap, and DrawAxes must run before any scale call within a
    /// render.
    /// </summary>
    public class EnvelopeBitmapGenerator : IEnvelopeBitmapGenerator
    {
        #region Fields

        private readonly IViewModelFactory _viewModelFactory;
        /// <summary>
        /// Set only by GetEnvelopeImageForCurrentProjectWithKey. The key-drawing helpers call it,
        /// so they depend on that method having set it first.
        /// </summary>
        private ILanguageProvider _languageTranslator;

        private string _language;

        /// <summary>
        /// Margins in pixels. Left and bottom also inset _plot on their opposite sides, because
        /// DrawAxes shrinks the whole image by them symmetrically. Top bounds the white area and
        /// shifts every scaled Y up by twice its value, and right bounds the white area and grid
        /// lines.
        /// </summary>
        private int _topMargin = 8;
        private int _leftMargin = 35;
        private int _rightMargin = 5;
        private int _bottomMargin = 30;
        /// <summary>
        /// Height of one legend text line, measured in GetEnvelopeKeyImage and used to centre each
        /// legend swatch on the first line of its text.
        /// </summary>
        private float _lineHeight;

        /// <summary>
        /// Plot area in pixels, rebuilt by DrawAxes from _imageWidth and _imageHeight; scale and
        /// PlotOpCondsPoint read it.
        /// </summary>
        private Rectangle _plot;
        /// <summary>
        /// Axis ranges in data units: condensing values (Y) on multiples of 10 and evaporating
        /// values (X) on multiples of 5, each strictly outside the collection's min and max.
        /// </summary>
        private int _yStart;
        private int _yEnd;
        private int _xStart;
        private int _xEnd;
        private int _imageWidth;
        private int _imageHeight;
        private Color _backgroundColour;
        private Font _font;

        /// <summary>
        /// Five units on, five off. GDI+ measures dash lengths in multiples of the pen width, which
        /// is 1 for dashed envelopes.
        /// </summary>
        private float[] _dashValues = new float[] { 5f, 5f };

        #endregion Fields

        #region Constructors

        public EnvelopeBitmapGenerator(IViewModelFactory viewModelFactory)
        {
            _viewModelFactory = viewModelFactory;
        }

        #endregion Constructors

        #region Properties

        private IViewModelFactory ViewModelFactory
        {
            get
            {
                return this._viewModelFactory;
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Renders the chart for the user's current project without a legend. Visibility is keyed
        /// by envelope index, with the rule described in DrawEnvelopes.
        /// </summary>
        public Bitmap GetEnvelopeImageForCurrentProject(
            Guid userId,
            int width,
            int height,
            Color backgroundColour,
            Font envelopeFont,
            Bitmap refTypeIcon,
            bool showOpCondsPoint,
            Dictionary<int, bool> envelopeVisibility)
        {
            _imageWidth = width;
            _imageHeight = height;
            _backgroundColour = backgroundColour;
            _font = envelopeFont;

            var envelopeCollection = ViewModelFactory.GetEnvelopesForCurrentProject(userId);
            Bitmap bitmap;
            // Only solid and dashed envelopes count here, so a collection holding hatched
            // envelopes alone still gets the blank image.
            if (envelopeCollection.Envelopes.Count > 0 || envelopeCollection.DashedEnvelopes.Count > 0)
            {
                bitmap = this.GetEnvelopeImage(envelopeCollection, refTypeIcon, showOpCondsPoint, envelopeVisibility);
            }
            else
            {
                // The blank result is a new bitmap of the requested size with no background fill.
                bitmap = new Bitmap(width, height);
            }

            return bitmap;
        }

        /// <summary>
        /// Works like the project render, but the collection comes from the data-sheet query with
        /// the isAhri flag, and no icon, operating point or visibility filter is applied.
        /// </summary>
        public Bitmap GetDataSheetEnvelopeImageForCurrentProject(
            Guid userId,
            int width,
            int height,
            Color backgroundColour,
            Font envelopeFont,
            bool isAhri)
        {
            _imageWidth = width;
            _imageHeight = height;
            _backgroundColour = backgroundColour;
            _font = envelopeFont;
            var envelopeCollection = ViewModelFactory.GetDataSheetEnvelopesForCurrentProject(userId, isAhri);
            Bitmap bitmap;
            if (envelopeCollection.Envelopes.Count > 0 || envelopeCollection.DashedEnvelopes.Count > 0)
            {
                bitmap = this.GetEnvelopeImage(envelopeCollection, null, false, null);
            }
            else
            {
                bitmap = new Bitmap(width, height);
            }

            return bitmap;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Maps an evaporating/condensing pair to pixels by linear interpolation across _plot. X
        /// runs from _plot.Left at _xStart to _plot.Right at _xEnd. Y works out to _plot.Bottom -
        /// 2*_topMargin - offset, so _yStart lands 16 px above the x-axis line. Example with a
        /// 400x300 image (_plot 35..365 by 30..270), X range -10..20 and Y range 20..60: evap 5
        /// gives X = 35 + round(15*330/30) = 200, and cond 40 gives Y = 262 - (8 +
        /// round(20*240/40)) = 134.
        /// </summary>
        private Point scale(double evap, double cond)
        {
            return new Point
                       {
                           X = _plot.Left + (int)Math.Round((evap - _xStart) * (_plot.Right - _plot.Left) / (_xEnd - _xStart)),
                           Y =
                               (_plot.Bottom - _topMargin)
                               - (_topMargin
                                  + (int)Math.Round((cond - _yStart) * (_plot.Bottom - _plot.Top) / (_yEnd - _yStart)))
                       };
        }

        /// <summary>
        /// Treats the point's X as the evaporating value and its Y as the condensing value, which
        /// is how DrawEnvelope reads EnvMin and EnvMax points.
        /// </summary>
        private Point scale(PointF pt)
        {
            return this.scale(pt.X, pt.Y);
        }

        /// <summary>
        /// Creates the bitmap, paints the background and derives the axis ranges. It then draws
        /// axes, envelopes and the optional operating-point cross in that order, because scale
        /// needs the _plot that DrawAxes sets. The caller owns and must dispose the returned
        /// bitmap.
        /// </summary>
        private Bitmap GetEnvelopeImage(
          EnvelopeCollectionViewModel envelopeCollection,
          Bitmap refTypeIcon,
          bool showOpCondsPoint, Dictionary<int, bool> envelopeVisibility)
        {
            Bitmap bitmap = new Bitmap(_imageWidth, _imageHeight);

            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.SmoothingMode = SmoothingMode.HighQuality;

            SolidBrush background = new SolidBrush(_backgroundColour);
            graphics.FillRectangle(background, 0, 0, _imageWidth, _imageHeight);
            background.Dispose();

            // Condensing start: subtract 1, round, truncate to a multiple of 10, then step down
            // until strictly below CondMin. The loop matters for negatives because integer
            // division truncates toward zero: CondMin -13 gives -14, then -10, then -20, while
            // CondMin 23.4 gives 22, then 20.
            _yStart = (int)Math.Round(envelopeCollection.CondMin - 1);
            _yStart = (_yStart / 10) * 10;
            while (_yStart >= envelopeCollection.CondMin) _yStart -= 10;
            // Condensing end: the next multiple of 10 above the rounded value, then stepped up
            // until strictly above CondMax. CondMax 55.2 gives 56, then 60; CondMax 50 gives 51,
            // then 60.
            _yEnd = (int)Math.Round(envelopeCollection.CondMax + 1);
            _yEnd = ((_yEnd / 10) + 1) * 10;
            while (_yEnd <= envelopeCollection.CondMax) _yEnd += 10;
            // Evaporating start on a grid of 5; negative values are pushed one extra step down
            // before the loop. EvapMin -12.3 gives -13, then -10, then -15; EvapMin 3 gives 2,
            // then 0.
            _xStart = (int)Math.Round(envelopeCollection.EvapMin - 1);
            _xStart = (_xStart / 5) * 5;
            if (_xStart < 0) _xStart -= 5;
            while (_xStart >= envelopeCollection.EvapMin) _xStart -= 5;
            // Evaporating end: EvapMax 12.4 gives 13, then 15.
            _xEnd = (int)Math.Round(envelopeCollection.EvapMax + 1);
            _xEnd = ((_xEnd / 5) + 1) * 5;
            while (_xEnd <= envelopeCollection.EvapMax) _xEnd += 5;

            DrawAxes(
                ref graphics,
                envelopeCollection.HasMaxPressureLine,
                envelopeCollection.MaxPressureLineValue,
                envelopeCollection.HasMaxPowerLine,
                envelopeCollection.MaxPowerLineValue,
                envelopeCollection.CondIsBar,
                refTypeIcon);
            DrawEnvelopes(ref graphics, envelopeCollection, envelopeVisibility);

            // The cross is drawn only when the collection reports the operating conditions inside
            // an envelope and the caller asked for it. PlotOpCondsPoint also drops points near or
            // beyond the plot edge.
            if (envelopeCollection.ConditionsInsideEnvelope)
            {
                if (showOpCondsPoint)
                {
                    // Display Op Conditions Mark            
                    PlotOpCondsPoint(ref graphics, scale(envelopeCollection.Evap, envelopeCollection.Cond));
                }
            }
            graphics.Dispose();
            return bitmap;
        }

        /// <summary>
        /// Sets _plot, then paints the white chart area, the optional icon, the grid with tick
        /// labels, the unit labels, both axis lines and the optional red limit lines. The graphics
        /// is passed by ref but never reassigned.
        /// </summary>
        protected void DrawAxes(
            ref Graphics graphics,
            bool hasMaxPressureLine,
            double maxPressureLineValue,
            bool hasMaxPowerLine,
            double maxPowerLineValue,
            bool condIsBar,
            Bitmap refTypeIcon)
        {
            // _plot spans the image minus _leftMargin on both sides and _bottomMargin at top and
            // bottom: a 400x300 image gives X 35..365 and Y 30..270.
            _plot = new Rectangle(0, 0, _imageWidth, _imageHeight);
            _plot.Inflate(-this._leftMargin, -this._bottomMargin);

            // About half the font height; each Y label is lifted by it so the label sits centred
            // on its grid line.
            int yHeight = (int)(_font.GetHeight() / 1.9);

            //Fill backgrould 
            graphics.FillRectangle(
                Brushes.White,
                _leftMargin,
                _topMargin,
                _imageWidth - _rightMargin - _leftMargin,
                _imageHeight - _topMargin - _bottomMargin);

            #region Ref Type Icon

            // The icon sits just below the x-axis at its left end, on the tick-label row. The tick
            // loop starts one step past _xStart, so no label is drawn there.
            if (refTypeIcon != null)
            {
                graphics.DrawImage(refTypeIcon, _plot.Left + 1, _plot.Bottom + 5, refTypeIcon.Width, refTypeIcon.Height);
            }

            #endregion //Ref Type Icon

            #region Horizontal Lines (X Axis)

            // Screen cgoordinates of the axes:
            for (int iEvap = _xStart + 5; iEvap <= _xEnd; iEvap += 5)
            {
                // Only X is used here; the Y that scale returns is ignored. Each grid line runs
                // from the top margin down to the x-axis and gets a 3 px tick below it.
                Point evap = this.scale(iEvap, 0);

                // Draw the small vertical line at (t,0):
                graphics.DrawLine(Pens.LightGray, evap.X, _topMargin, evap.X, _plot.Bottom);
                graphics.DrawLine(Pens.Black, evap.X, _plot.Bottom, evap.X, _plot.Bottom + 3);

                SizeF size = graphics.MeasureString(iEvap.ToString(), _font);
                // Half the label width, so the number is centred under its tick.
                int width = (int)(size.Width / 2);
                graphics.DrawString(
                    iEvap.ToString(),
                    _font,
                    System.Drawing.Brushes.Black,
                    (float)(evap.X - width),
                    (float)(_plot.Bottom + 5));
            }

            #endregion //Horizontal Lines (X Axis)

            #region Vertical Lines (Y axis)

            // Grid rows run every 10 condensing units from _yStart to _yEnd inclusive. Each row
            // below _yEnd gets a line, a 3 px tick left of the axis and a number. The top row
            // carries only the unit name, bar or °C.
            for (int cond = _yStart; cond <= _yEnd; cond += 10)
            {
                var point = this.scale(0, cond);

                if (cond < _yEnd)
                {
                    // Draw line across page
                    graphics.DrawLine(Pens.LightGray, _plot.Left, point.Y, _imageWidth - _rightMargin, point.Y);
                    graphics.DrawLine(Pens.Black, _plot.Left - 3, point.Y, _plot.Left, point.Y);

                    SizeF yWidthF = graphics.MeasureString(cond.ToString(), _font);
                    // Right-aligns the number 5 px left of the axis.
                    int yWidth = (int)yWidthF.Width;
                    graphics.DrawString(
                        cond.ToString(),
                        _font,
                        System.Drawing.Brushes.Black,
                        (float)(_plot.Left - (yWidth + 5)),
                        (float)(point.Y - yHeight));
                }
                else if (condIsBar)
                {
                    // Handle the case where we are finishing with "bar" instead of degC
                    SizeF outSize = graphics.MeasureString("bar", _font);
                    int width = (int)outSize.Width;
                    graphics.DrawString(
                        "bar",
                        _font,
                        System.Drawing.Brushes.Black,
                        (float)(_plot.Left - (width + 5)),
                        (float)(point.Y - yHeight));
                }
                else
                {
                    SizeF outSize = graphics.MeasureString("°C", _font);
                    int width = (int)outSize.Width;
                    graphics.DrawString(
                        "°C",
                        _font,
                        System.Drawing.Brushes.Black,
                        (float)(_plot.Left - (width + 5)),
                        (float)(point.Y - yHeight));
                }
            }

            #endregion //Vertical Lines (Y axis)

            //Add degC at bottom right hand corner
            SizeF outSizeF = graphics.MeasureString("°C", _font);
            // Unit of the evaporating axis, right-aligned 2 px from the image edge on the
            // tick-label row.
            graphics.DrawString(
                "°C",
                _font,
                Brushes.Black,
                _imageWidth - (outSizeF.Width + 2),
                _plot.Bottom + 5);

            //Draw axes.
            graphics.DrawLine(Pens.Black, _leftMargin, _plot.Bottom, _imageWidth - _rightMargin, _plot.Bottom);
            // The two axis lines meet at (_leftMargin, _plot.Bottom), and the vertical one ends at
            // the top margin.
            graphics.DrawLine(Pens.Black, _plot.Left, _topMargin, _plot.Left, _imageHeight - _bottomMargin);

            //Handle the drawing of the max pressure line
            if (hasMaxPressureLine)
            {
                // Horizontal limit at the given condensing value. Only its Y comes from scale; the
                // X ends are widened to the full white area.
                var one = scale(_xStart, maxPressureLineValue);
                var two = scale(_xEnd, maxPressureLineValue);

                one.X = _plot.Left;
                two.X = _imageWidth - _rightMargin;

                graphics.DrawLine(Pens.Red, one, two);
            }

            //Handle the drawing of the max power line
            if (hasMaxPowerLine)
            {
                // Vertical limit at the given evaporating value. Only its X comes from scale, and
                // the line spans from the top margin to the x-axis.
                var one = this.scale(maxPowerLineValue, _yStart);
                var two = this.scale(maxPowerLineValue, _yEnd);

                one.Y = _topMargin;
                two.Y = _imageHeight - _bottomMargin;

                graphics.DrawLine(Pens.Red, one, two);
            }
        }

        /// <summary>
        /// Draws hatched envelopes first, then dashed, then solid, so later groups paint over
        /// earlier ones.
        /// </summary>
        protected void DrawEnvelopes(
            ref Graphics graphics,
            EnvelopeCollectionViewModel envelopeCollection,
            Dictionary<int, bool> envelopeVisibility)
        {
            foreach (var envelope in envelopeCollection.HatchedEnvelopes)
            {
                // An envelope is hidden only when the map exists and holds false for its index; a
                // null map or a missing index means visible. The same rule repeats for each group
                // and for legend rows.
                if (envelopeVisibility == null ||
                    !envelopeVisibility.ContainsKey(envelope.EnvelopeIndex) ||
                    envelopeVisibility[envelope.EnvelopeIndex])
                {
                    this.DrawEnvelope(ref graphics, envelope);
                }
            }

            foreach (var envelope in envelopeCollection.DashedEnvelopes)
            {
                if (envelopeVisibility == null ||
                    !envelopeVisibility.ContainsKey(envelope.EnvelopeIndex) ||
                    envelopeVisibility[envelope.EnvelopeIndex])
                {
                    this.DrawEnvelope(ref graphics, envelope);
                }
            }

            foreach (var envelope in envelopeCollection.Envelopes)
            {

                if (envelopeVisibility == null ||
                    !envelopeVisibility.ContainsKey(envelope.EnvelopeIndex) ||
                    envelopeVisibility[envelope.EnvelopeIndex])
                {
                    this.DrawEnvelope(ref graphics, envelope);
                }
            }
        }

        /// <summary>
        /// Can fill the envelope with diagonal hatching, then outlines the EnvMin curve in
        /// MainColour. It then either closes that curve on itself, or draws the EnvMax curve in
        /// EvapColour and joins the two curves' first points and their last points.
        /// </summary>
        protected void DrawEnvelope(ref Graphics graphics, EnvelopeViewModel envelope)
        {
            // DrawEnvelope: Show the envelope 
            Pen pen1 = new Pen(envelope.MainColour, envelope.DrawDashed ? 1 : 2);
            // Dashed envelopes use 1 px pens; all others use 2 px.
            Pen bottomAndTopPen = new Pen(envelope.ColourForTopAndBottomLines, envelope.DrawDashed ? 1 : 2);
            Pen pen2 = new Pen(envelope.EvapColour, envelope.DrawDashed ? 1 : 2);

            if (envelope.DrawDashed)
            {
                pen1.DashPattern = _dashValues;
                bottomAndTopPen.DashPattern = _dashValues;
                pen2.DashPattern = _dashValues;
            }

            // If the envelope is to be cross-hatched
            if (envelope.FillHatched)
            {
                // The polygon runs through EnvMin in order and then EnvMax in reverse, so the
                // outline goes out along one curve and back along the other without crossing. With
                // IgnoreEnvMax it is EnvMin alone.
                var hatchPoints = new List<Point>();
                foreach (var pointF in envelope.EnvMin)
                {
                    hatchPoints.Add(this.scale(pointF));
                }

                if (!envelope.IgnoreEnvMax)
                {
                    List<PointF> reverseMax = new List<PointF>();
                    reverseMax.AddRange(envelope.EnvMax);
                    reverseMax.Reverse();
                    foreach (var pointF in reverseMax)
                    {
                        hatchPoints.Add(this.scale(pointF));
                    }
                }

                // Hatch lines in MainColour over a transparent background, so the grid under the
                // envelope stays visible.
                var hatchedBrush = new HatchBrush(HatchStyle.ForwardDiagonal, envelope.MainColour, Color.Transparent);
                graphics.FillPolygon(hatchedBrush, hatchPoints.ToArray());
                hatchedBrush.Dispose();
            }

            // The starting positions:
            PointF startPos = envelope.EnvMin.First();
            // EnvMin must hold at least one point, because First throws on an empty sequence. The
            // loop starts on this same point, so its first segment has zero length.
            Point envMin_one = this.scale(startPos);

            // Loop through all the Evaps in surface 1, drawing each line segment:
            foreach (var index in envelope.EnvMin)
            {
                Point envMin_two = this.scale(index);
                graphics.DrawLine(pen1, envMin_one, envMin_two);
                envMin_one = envMin_two;
            }

            if (envelope.IgnoreEnvMax)
            {
                // Close surface 1 by joining its first and last points:
                envMin_one = this.scale(envelope.EnvMin.First());
                Point envMin_last = this.scale(envelope.EnvMin.Last());
                graphics.DrawLine(pen1, envMin_one, envMin_last);
            }
            else
            {
                // Now loop through all the Evaps in surface II, drawing each line segment:
                startPos = envelope.EnvMax.First();
                // EnvMax must also hold at least one point in this branch.
                envMin_one = this.scale(startPos);
                foreach (var index in envelope.EnvMax)
                {
                    Point envMax_one = this.scale(index);
                    graphics.DrawLine(pen2, envMin_one, envMax_one);
                    envMin_one = envMax_one;
                }

                // Line at left-hand side of OpEvap-Cond shaded curve  :
                envMin_one = this.scale(envelope.EnvMin.First());
                Point envMax_two = this.scale(envelope.EnvMax.First());
                graphics.DrawLine(bottomAndTopPen, envMin_one, envMax_two);

                // Line at right-hand side of OpEvap-Cond shaded curve :
                envMin_one = this.scale(envelope.EnvMin.Last());
                Point envMax_last = this.scale(envelope.EnvMax.Last());
                graphics.DrawLine(bottomAndTopPen, envMin_one, envMax_last);
            }

            pen1.Dispose();
            bottomAndTopPen.Dispose();
            pen2.Dispose();
        }

        /// <summary>
        /// Draws a red 10x10 cross centred on the point, but only when the point lies at least 5 px
        /// inside _plot on every side. With _plot 35..365 by 30..270, a point at (36, 100) is
        /// skipped and one at (40, 100) is drawn.
        /// </summary>
        protected void PlotOpCondsPoint(ref Graphics graphics, Point opCondsPoint)
        {
            // Only plot if we are within the graph area
            Pen pen = new Pen(Color.Red, 2);
            if (opCondsPoint.X >= _plot.Left + 5 && opCondsPoint.X <= _plot.Right - 5 && opCondsPoint.Y >= _plot.Top + 5 && opCondsPoint.Y <= _plot.Bottom - 5)
            {
                // Draw marker at this point:
                graphics.DrawLine(
                    pen,
                    opCondsPoint.X - 5,
                    opCondsPoint.Y - 5,
                    opCondsPoint.X + 5,
                    opCondsPoint.Y + 5);
                graphics.DrawLine(
                    pen,
                    opCondsPoint.X - 5,
                    opCondsPoint.Y + 5,
                    opCondsPoint.X + 5,
                    opCondsPoint.Y - 5);
            }

            pen.Dispose();
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Renders chart and legend onto one bitmap of the given size: the chart gets the left
        /// width - 300 pixels and the legend the rest. The legend is drawn even when the collection
        /// has no solid or dashed envelopes, in which case the chart area stays plain background.
        /// </summary>
        public Bitmap GetEnvelopeImageForCurrentProjectWithKey(
          Guid userId,
          int width,
          int height,
          Color backgroundColour,
          Font envelopeFont,
          Bitmap refTypeIcon,
          bool showOpCondsPoint,
          Dictionary<int, bool> envelopeVisibility,
          EnvelopeKeyViewModel envelopeKey,
          ILanguageProvider languageTranslator,
          string language)
        {
            // _backgroundColour is not set here because this method fills the background itself.
            // _imageWidth is assigned below, once for the chart and once for the legend.
            _font = envelopeFont;
            _imageHeight = height;
            _languageTranslator = languageTranslator;
            _language = language;

            var bitmap = new Bitmap(width, height);

            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.SmoothingMode = SmoothingMode.HighQuality;

            SolidBrush background = new SolidBrush(backgroundColour);
            graphics.FillRectangle(background, 0, 0, width, height);
            background.Dispose();

            var envelopeCollection = this.ViewModelFactory.GetEnvelopesForCurrentProject(userId);
            // Same gate as the other entry points. _imageWidth is narrowed first so DrawAxes and
            // scale lay the chart out in the left part only.
            if (envelopeCollection.Envelopes.Count > 0 || envelopeCollection.DashedEnvelopes.Count > 0)
            {
                //Make space for the key
                _imageWidth = width - 300;

                // Same outward rounding as in GetEnvelopeImage, whose comments trace worked
                // values.
                _yStart = (int)Math.Round(envelopeCollection.CondMin - 1);
                _yStart = (_yStart / 10) * 10;
                while (_yStart >= envelopeCollection.CondMin) _yStart -= 10;
                _yEnd = (int)Math.Round(envelopeCollection.CondMax + 1);
                _yEnd = ((_yEnd / 10) + 1) * 10;
                while (_yEnd <= envelopeCollection.CondMax) _yEnd += 10;
                _xStart = (int)Math.Round(envelopeCollection.EvapMin - 1);
                _xStart = (_xStart / 5) * 5;
                if (_xStart < 0) _xStart -= 5;
                while (_xStart >= envelopeCollection.EvapMin) _xStart -= 5;
                _xEnd = (int)Math.Round(envelopeCollection.EvapMax + 1);
                _xEnd = ((_xEnd / 5) + 1) * 5;
                while (_xEnd <= envelopeCollection.EvapMax) _xEnd += 5;

                DrawAxes(
                    ref graphics,
                    envelopeCollection.HasMaxPressureLine,
                    envelopeCollection.MaxPressureLineValue,
                    envelopeCollection.HasMaxPowerLine,
                    envelopeCollection.MaxPowerLineValue,
                    envelopeCollection.CondIsBar,
                    refTypeIcon);
                DrawEnvelopes(ref graphics, envelopeCollection, envelopeVisibility);

                //Display Op Conds
                if (envelopeCollection.ConditionsInsideEnvelope)
                {
                    if (showOpCondsPoint)
                    {
                        // Display Op Conditions Mark            
                        PlotOpCondsPoint(ref graphics, scale(envelopeCollection.Evap, envelopeCollection.Cond));
                    }
                }
            }

            //Show the key
            _imageWidth = 300;

            // _imageWidth now holds the legend width, so legend text wraps at 250 px (_imageWidth
            // - 50). Legend items are drawn from this X offset.
            var xStart = width - 300; //Starting position

            GetEnvelopeKeyImage(ref graphics, xStart, refTypeIcon, envelopeKey, envelopeVisibility);

            // The caller owns the returned bitmap.
            graphics.Dispose();
            background.Dispose();

            return bitmap;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Stacks legend rows from the top: the compressor name, one row per visible envelope key,
        /// the fixed rows the key's flags call for, and finally the dew-point icon. keyCursor is
        /// the Y of the next row, and each helper advances it by ref.
        /// </summary>
        private void GetEnvelopeKeyImage(
            ref Graphics graphics,
            int xStart,
            Bitmap refTypeIcon,
            EnvelopeKeyViewModel envelopeKey,
            Dictionary<int, bool> visibleEnvelopes)
        {
            // Height of a one-line string in the legend font; the swatch offsets below centre on
            // half of it.
            _lineHeight = graphics.MeasureString("TEXT", _font).Height;
            int keyCursor = 10;
            graphics.DrawString(
                envelopeKey.CompressorName,
                new Font(_font.FontFamily, _font.Size + 4),
                Brushes.Black,
                xStart + 10,
                keyCursor);
            // The gap below the title is 1.8 times the enlarged font size: a size of 8 gives (8 +
            // 4) * 1.8 = 21.6, truncated to 21.
            keyCursor += (int)((_font.Size + 4) * 1.8);

            bool showMaxEvapTemp = false;
            foreach (EnvelopeKeyItemViewModel envelopeKeyElement in envelopeKey.EnvelopeKeys)
            {
                bool showKey = visibleEnvelopes == null
                               || !visibleEnvelopes.ContainsKey(envelopeKeyElement.EnvelopeIndex)
                               || visibleEnvelopes[envelopeKeyElement.EnvelopeIndex];
                if (showKey)
                {
                    if (envelopeKeyElement.IsCrossHatched)
                    {
                        this.GenerateEnvelopeKeyHatchedItem(
                            ref graphics,
                            ref keyCursor,
                            envelopeKeyElement.KeyName,
                            envelopeKeyElement.KeyColour,
                            xStart);
                    }
                    else
                    {
                        this.GenerateEnvelopeKeyItem(
                            ref graphics,
                            ref keyCursor,
                            envelopeKeyElement.KeyName,
                            envelopeKeyElement.KeyColour,
                            xStart);
                    }

                    // The max evaporating row is added once, and only when at least one envelope
                    // key was shown.
                    showMaxEvapTemp = true;
                }
            }

            if (showMaxEvapTemp)
            {
                GenerateEnvelopeKeyItem(ref graphics, ref keyCursor, "[key.MaxEvapTemp]", Color.Blue, xStart);
            }

            if (envelopeKey.IsCondensingUnit)
            {
                // Condensing units get a thin red row for the pressure limit.
                this.GenerateNarrowEnvelopeKeyItem(
                    ref graphics,
                    ref keyCursor,
                    "[key.MaxPressureLimit]",
                    Color.Red,
                    xStart);
            }

            if (envelopeKey.HasMaxPowerLine)
            {
                // A black vertical-bar row labelled with MaxPowerLineKey.
                this.GenerateVerticalEnvelopeKeyItem(
                    ref graphics,
                    ref keyCursor,
                    envelopeKey.MaxPowerLineKey,
                    Color.Black,
                    xStart);
            }

            if (envelopeKey.ConditionsInsideEnvelope)
            {
                this.GenerateEnvelopeKeyCrossItem(ref graphics, ref keyCursor, envelopeKey, xStart);
            }

            if (refTypeIcon != null)
            {
                // The icon row comes last and does not move keyCursor. Its label uses
                // GetTranslatedWord rather than GetTranslatedText.
                graphics.DrawImage(
                    refTypeIcon,
                    xStart + 5,
                    keyCursor + (int)((_lineHeight / 2f) - 9),
                    30,
                    18);
                string item = _languageTranslator.GetTranslatedWord(_language, "DewPoint");
                var itemSize = graphics.MeasureString(item, _font, _imageWidth - 50);
                graphics.DrawString(
                    item,
                    _font,
                    Brushes.Black,
                    new RectangleF(xStart + 40, keyCursor, itemSize.Width, itemSize.Height));
            }
        }

        /// <summary>
        /// Solid-swatch row: a 20x5 bar at xStart + 10 centred on the first text line, with text
        /// from xStart + 40 wrapped to _imageWidth - 50. Every row helper translates its text
        /// through the language provider and advances keyCursor by 1.5 times the measured text
        /// height, so wrapped text pushes later rows down; a 13 px single line advances it by 19.
        /// </summary>
        private void GenerateEnvelopeKeyItem(
            ref Graphics graphics,
            ref int keyCursor,
            string keyName,
            Color keyColour,
            int xStart)
        {
            var colourBrush = new SolidBrush(keyColour);
            var itemText = _languageTranslator.GetTranslatedText(_language, keyName);
            var itemSize = graphics.MeasureString(itemText, _font, _imageWidth - 50);

            graphics.FillRectangle(colourBrush, xStart + 10, keyCursor + (int)((_lineHeight / 2f) - 2.5), 20, 5);
            graphics.DrawString(
                itemText,
                _font,
                Brushes.Black,
                new RectangleF(xStart + 40, keyCursor, itemSize.Width, itemSize.Height));
            keyCursor = keyCursor + ((int)(itemSize.Height * 1.5));

            colourBrush.Dispose();
        }

        /// <summary>
        /// Hatched row: a 20x16 box with diagonal hatching on white, outlined in the key colour
        /// with a 2 px pen. Its top sits 9 px above the middle of the first text line.
        /// </summary>
        private void GenerateEnvelopeKeyHatchedItem(
            ref Graphics graphics,
            ref int keyCursor,
            string keyName,
            Color keyColour,
            int xStart)
        {
            var colourHatch = new HatchBrush(HatchStyle.ForwardDiagonal, keyColour, Color.White);
            var outlinePen = new Pen(keyColour, 2);

            var itemText = _languageTranslator.GetTranslatedText(_language, keyName);
            var itemSize = graphics.MeasureString(itemText, _font, _imageWidth - 50);

            graphics.FillRectangle(colourHatch, xStart + 10, keyCursor + (int)((_lineHeight / 2f) - 9), 20, 16);
            graphics.DrawRectangle(outlinePen, xStart + 10, keyCursor + (int)((_lineHeight / 2f) - 9), 20, 16);
            graphics.DrawString(
                itemText,
                _font,
                Brushes.Black,
                new RectangleF(xStart + 40, keyCursor, itemSize.Width, itemSize.Height));
            keyCursor = keyCursor + ((int)(itemSize.Height * 1.5));

            colourHatch.Dispose();
            outlinePen.Dispose();
        }

        /// <summary>
        /// Thin-line row: a 20x2 bar centred on the first text line.
        /// </summary>
        private void GenerateNarrowEnvelopeKeyItem(
            ref Graphics graphics,
            ref int keyCursor,
            string keyName,
            Color keyColour,
            int xStart)
        {
            var colourBrush = new SolidBrush(keyColour);
            var itemText = _languageTranslator.GetTranslatedText(_language, keyName);
            var itemSize = graphics.MeasureString(itemText, _font, _imageWidth - 50);

            graphics.FillRectangle(colourBrush, xStart + 10, keyCursor + (int)((_lineHeight / 2f) - 1), 20, 2);
            graphics.DrawString(
                itemText,
                _font,
                Brushes.Black,
                new RectangleF(xStart + 40, keyCursor, itemSize.Width, itemSize.Height));
            keyCursor = keyCursor + ((int)(itemSize.Height * 1.5));

            colourBrush.Dispose();
        }

        /// <summary>
        /// Vertical-line row: a 2 px wide bar at xStart + 19, the middle of the 20 px swatch
        /// column, as tall as one text line.
        /// </summary>
        private void GenerateVerticalEnvelopeKeyItem(
            ref Graphics graphics,
            ref int keyCursor,
            string keyName,
            Color keyColour,
            int xStart)
        {
            var colourBrush = new SolidBrush(keyColour);
            var itemText = _languageTranslator.GetTranslatedText(_language, keyName);
            var itemSize = graphics.MeasureString(itemText, _font, _imageWidth - 50);

            graphics.FillRectangle(colourBrush, xStart + 19, keyCursor, 2, (int)_lineHeight);
            graphics.DrawString(
                itemText,
                _font,
                Brushes.Black,
                new RectangleF(xStart + 40, keyCursor, itemSize.Width, itemSize.Height));
            keyCursor = keyCursor + ((int)(itemSize.Height * 1.5));

            colourBrush.Dispose();
        }

        /// <summary>
        /// Builds the operating-point row, joining bracketed key strings and the values and
        /// translating the whole string. Transcritical units put °C after the evaporating value and
        /// bar after the second. Others put °C only after the second. N1 gives one decimal with the
        /// current culture's separators. Evap -10 and Cond 40, not transcritical, give
        /// "[key.EvaporatingTemp] / [key.CondensingTemp]   -10.0 / 40.0 °C".
        /// </summary>
        private void GenerateEnvelopeKeyCrossItem(
            ref Graphics graphics,
            ref int keyCursor,
            EnvelopeKeyViewModel envelopeKey,
            int xStart)
        {
            StringBuilder displayItem = new StringBuilder();
            displayItem.Append("[key.EvaporatingTemp] / ");
            if (envelopeKey.IsTranscrit)
            {
                displayItem.Append("[key.DischargePressure]   ");
            }
            else
            {
                displayItem.Append("[key.CondensingTemp]   ");
            }

            displayItem.Append(envelopeKey.Evap.ToString("N1"));
            if (envelopeKey.IsTranscrit)
            {
                displayItem.Append(" °C");
            }

            displayItem.Append(" / ");
            displayItem.Append(envelopeKey.Cond.ToString("N1"));
            if (envelopeKey.IsTranscrit)
            {
                displayItem.Append(" bar");
            }
            else
            {
                displayItem.Append(" °C");
            }

            string item = _languageTranslator.GetTranslatedText(_language, displayItem.ToString());

            var itemSize = graphics.MeasureString(item, _font, _imageWidth - 50);

            Pen opConditionsPen = new Pen(Color.Red, 2);
            // Red 10x10 cross centred at xStart + 20, the same size and colour as the chart's
            // operating-point marker.
            graphics.DrawLine(
                opConditionsPen,
                xStart + 15,
                keyCursor + (_lineHeight / 2f) - 5,
                xStart + 25,
                keyCursor + (_lineHeight / 2f) + 5);
            graphics.DrawLine(
                opConditionsPen,
                xStart + 15,
                keyCursor + (_lineHeight / 2f) + 5,
                xStart + 25,
                keyCursor + (_lineHeight / 2f) - 5);
            graphics.DrawString(
                item,
                _font,
                Brushes.Black,
                new RectangleF(xStart + 40, keyCursor, itemSize.Width, itemSize.Height));
            opConditionsPen.Dispose();

            keyCursor = keyCursor + ((int)(itemSize.Height * 1.5));
        }

        #endregion Private Methods
    }
}
