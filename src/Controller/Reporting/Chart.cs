/*
 * Draws report charts into GDI+ bitmaps. GenerateChartBasics first builds a frame of grid, axis
 * labels and titles into _chartImg, and later calls paint columns, legends or a filled single
 * series onto that same image. The layout fields and the axis Bounds are set while the frame is
 * built and are read by PixelXfromValue and PixelYfromValue, so CreateChart or the four-argument
 * constructor must run before any drawing method. Time samples go in through
 * AddDataPointSingleSeries. GenerateChartSingleSeries adds the points where the series crosses the
 * two limits, splits the values into three bands and fills each band as a polygon.
 * GenerateAlarmOverlay returns a separate framed image and leaves _chartImg alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using ElreTec.Controller;
using ElreTec.DebugTools;
using Image = System.Drawing.Image;

namespace ElreTec.Controller.Reporting
{
    public class Chart
    {
        /// <summary>
        /// Every drawing method paints onto this image. It is replaced on each CreateChart call.
        /// </summary>
        Image _chartImg;
        /// <summary>
        /// Backs only the Background property; GenerateChartBasics draws the image passed to it,
        /// not this field.
        /// </summary>
        Image _background;

        internal Axis AxisX
        {
            get { return _axisX; }
            set { _axisX = value; }
        }

        internal Axis AxisY
        {
            get { return _axisY; }
            set { _axisY = value; }
        }

        public Image Background
        {
            get { return _background; }
            set { _background = value; }
        }

        public Image ChartImage
        {
            get { return _chartImg; }
            set { _chartImg = value; }
        }

        /// <summary>
        /// Numeric axis from 0 to 10 with step 1. When points exist, GenerateChartBasics replaces
        /// Minimum, Maximum and Interval but keeps the type and title, so label formatting still
        /// follows Xnumber unless AxisX is replaced.
        /// </summary>
        Axis _axisX = new Axis(Axis.AxisTypes.Xnumber, "STUE", 0, 10, 1);
        /// <summary>
        /// Y axis from 0 to 140 in steps of 10. Its range sets the vertical scale in
        /// PixelYfromValue and the number of horizontal grid lines in AddChart.
        /// </summary>
        Axis _axisY = new Axis(Axis.AxisTypes.Ynumber, "SPL(dB)", 0, 140, 10);

        /// <summary>
        /// Samples for the single-series chart, kept in insertion order. GenerateChartSingleSeries
        /// sorts them by time only after the limit crossings are added.
        /// </summary>
        List<DataPoint> _points = new List<DataPoint>();

        Color _defaultTextColor = Color.Black;
        /// <summary>
        /// Labels for an Xtext axis. A label is shown only when its Value equals a tick value
        /// exactly.
        /// </summary>
        List<XtextValue> _xTextValues = new List<XtextValue>();
        /// <summary>
        /// These layout values are overwritten by GenerateChartBasics and GenerateAlarmOverlay.
        /// _xaxisStart holds the plot height measured down from _startY to the X axis.
        /// </summary>
        int _startY = 45;
        int _chartHeight = 100;
        int _startX = 70;
        int _chartWidth = 100;
        int _xaxisStart = 80;

        /// <summary>
        /// Builds the frame at once with a 50-pixel footer below the plot.
        /// </summary>
        public Chart(int width, int height, string title, Image background)
        {
            _chartImg = GenerateChartBasics(width, height, 50, title, background);
        }

        public Chart()
        { }

        /// <summary>
        /// Rebuilds the frame and replaces _chartImg, so anything drawn before is dropped. Add the
        /// points first if the X range and the tick interval should follow them.
        /// </summary>
        public void CreateChart(int width, int height, int footerHeight = 0, string title = "", Image background = null, int padding = 0)
        {
            _chartImg = GenerateChartBasics(width, height, footerHeight, title, background);
        }
        
        /// <summary>
        /// Also overwrites _startX, _startY, _chartWidth, _chartHeight and _xaxisStart with the
        /// overlay layout. GenerateChartSingleSeries draws its baseline ends and limit lines from
        /// these fields, so calling this first moves them, while the axis Bounds stay as they were.
        /// </summary>
        public Image GetAlarmOverlay(int width, int height, int footerHeight, string title)
        {
            return GenerateAlarmOverlay(width, height, footerHeight, title);
        }

        /// <summary>
        /// Value must match Minimum plus a whole number of Intervals exactly, because
        /// AddXaxisLabels compares doubles with ==.
        /// </summary>
        public void AddXvalueText(double value, string text)
        {
            _xTextValues.Add(new XtextValue() { Text = text, Value = value });
        }

        /// <summary>
        /// Column width is the X axis pixel width divided by the axis range plus 2, which leaves a
        /// margin of one column at each end. For example, 300 px over 0..10 gives 300/12 = 25 px,
        /// centred on the X pixel. The column runs from the value down to the pixel of 0 and is
        /// filled with Brushes.Tomato.
        /// </summary>
        public void AddColumn(int xValue, double yValue, string name, Color color)
        {                        
            Graphics g = Graphics.FromImage(_chartImg);

            int width = (int)(_axisX.Bounds.Width / (2 + _axisX.Maximum - _axisX.Minimum));
            int x = PixelXfromValue(xValue) - width / 2;
            int y = PixelYfromValue(yValue);
            int height = PixelYfromValue(0) - y;

            g.FillRectangle(Brushes.Tomato, new Rectangle(x, y, width, height));
        }

        /// <summary>
        /// Add single colummn 
        /// </summary>
        /// <param name="xValue">x value</param>
        /// <param name="yValue">y value</param>
        /// <param name="name">unused</param>
        /// <param name="gradient">column gradient</param>
        /// <param name="showValue">If true, show yValue in nearest column top</param>
        /// <param name="unit">unit shown after the value</param>
        public void AddColumn(int xValue, double yValue, string name, Gradients.Gradient gradient, bool showValue, string unit = "")
        {
            // Uses the same column geometry as the other overload, but fills the column with a
            // three-colour horizontal gradient and can print the value.
            Graphics g = Graphics.FromImage(_chartImg);            
            int width = (int)(_axisX.Bounds.Width / (2 + _axisX.Maximum - _axisX.Minimum));
            int x = PixelXfromValue(xValue) - width / 2;
            int y = PixelYfromValue(yValue);
            int height = PixelYfromValue(0) - y;
            // A zero value would give an empty rectangle for the brush. One pixel keeps it
            // non-empty and leaves a visible sliver.
            if (height == 0)
            {
                height = 1;
            }           
            // Angle 0 runs the gradient left to right across the column. The two red colours are
            // placeholders that the InterpolationColors set below replace.
            System.Drawing.Drawing2D.LinearGradientBrush gradientBrush = new LinearGradientBrush(new Rectangle(x, y, width, height), Color.Red, Color.Red, 0, false);

            ColorBlend cb = new ColorBlend();
            // Gradient1 sits at the left edge, Base at 3/7 of the width and Gradient2 at the right
            // edge. For a 28 px column, Base falls 12 px from the left.
            cb.Positions = new[] { 0, 3.0f/7, 1};
            cb.Colors = new[] { gradient.Gradient1, gradient.Base, gradient.Gradient2 };
            gradientBrush.InterpolationColors = cb;

            Rectangle rect = new Rectangle(x, y, width, height);
            g.FillRectangle(gradientBrush, rect);

            if (showValue == true)
            {
                // One decimal, then the unit. For example, 63.25 with "dB" becomes "63.3 dB",
                // using the current culture's decimal separator.
                string text = string.Format("{0:0.0} {1}", yValue, unit);
                int fontSize = 10;

                //Make text as large as possible
                for (int i = 0; i < 5; i++)
                {
                    // Starts at size 10 and shrinks by one per pass until the text is narrower
                    // than the column. After five failed passes the size ends at 5 without being
                    // measured again.
                    int textWidth = TextWidth(g, text, new Font("Arial", FontWorldSize(fontSize), GraphicsUnit.World));

                    if (textWidth < width)
                    {
                        break;
                    }
                    else
                    {
                        fontSize--;
                    }
                }

                int textHeight = TextHeight(g, text, new Font("Arial", FontWorldSize(fontSize), GraphicsUnit.World));
                // If the text does not fit inside the column with a 10 px margin, it is centred 5
                // px above the column top. Otherwise it is centred in the column.
                if (textHeight > height - 10)
                {
                    AddText(g, new PointF(x + width / 2, y - textHeight - 5), text, new Font("Arial", FontWorldSize(fontSize), GraphicsUnit.World), _defaultTextColor, StringAlignment.Center, Rotation.Rot0);
                }
                else
                {
                    AddText(g, new PointF(x + width / 2, y + height / 2), text, new Font("Arial", FontWorldSize(fontSize), GraphicsUnit.World), _defaultTextColor, StringAlignment.Center, Rotation.Rot0);
                }
            }
            gradientBrush.Dispose();
        }

        /// <summary>
        /// Writes one row 15 px above the image bottom: the bold title, then for each legend a
        /// 16×16 swatch and its text. AddText returns the drawn width, which sets the next x. For
        /// example, a 60 px title puts the first swatch at 80, its text at 99 and, for a 40 px
        /// text, the next swatch at 159.
        /// </summary>
        public void AddLegendsBelow(string legendTitle, List<Legend> legends)
        {
            Graphics g = Graphics.FromImage(_chartImg);

            int y = _chartImg.Height - 15;
            int textlen = AddText(g, new PointF(0, y), legendTitle, new Font("Arial", FontWorldSize(8), FontStyle.Bold, GraphicsUnit.World), _defaultTextColor, StringAlignment.Near, Rotation.Rot0);

            int x = textlen + 20;
            foreach (Legend legend in legends)
            {
                SolidBrush brush = new SolidBrush(legend.Color);
                // The swatch spans y−9 to y+7, roughly centred on the text, which AddText centres
                // vertically on y.
                g.FillRectangle(brush, new Rectangle(x, y - 9, 16, 16));
                x += 19;

                int len = AddText(g, new PointF(x, y), legend.Text, new Font("Arial", FontWorldSize(8), GraphicsUnit.World), _defaultTextColor, StringAlignment.Near, Rotation.Rot0);
                x = x + len + 20;
            }
        }

        /// <summary>
        /// Hands the five dB bands and their named gradients to ReportingHelpers.AddNoiseLimits.
        /// The width follows the current _chartWidth and the height is fixed at 50.
        /// </summary>
        public void AddLdenLegend(int x, int y)
        {
            Graphics g = Graphics.FromImage(_chartImg);
            ReportingHelpers.AddNoiseLimits(g, x, y, _chartWidth, 50, new List<Tuple<string, Gradients.Gradient>> {
                new Tuple<string, Gradients.Gradient>(" <58 dB ", Gradients.GradientFromName("LdenGreen")),
                new Tuple<string, Gradients.Gradient>(" 58-63 dB ", Gradients.GradientFromName("LdenYellow")),
                new Tuple<string, Gradients.Gradient>(" 63-68 dB ", Gradients.GradientFromName("LdenOrange")),
                new Tuple<string, Gradients.Gradient>(" 68-73 dB ", Gradients.GradientFromName("LdenRed")),
                new Tuple<string, Gradients.Gradient>(" >73 dB ", Gradients.GradientFromName("LdenPurple")) });
        }

        /// <summary>
        /// Appends with no limit on count or order.
        /// </summary>
        public void AddDataPointSingleSeries(DateTime dt, double value)
        {
            _points.Add(new DataPoint() { Time = dt, Value = value });
        }

        /// <summary>
        /// Keeps a sliding window. Points whose time is not strictly after dt minus spanTotal are
        /// dropped before the new one is added. With a one-hour span and dt at 12:00, a point at
        /// 11:00 is removed and one at 11:00:01 stays.
        /// </summary>
        public void AddDataPointSingleSeries(DateTime dt, double value, TimeSpan spanTotal)
        {
            _points = _points.Where(x => x.Time > dt.Subtract(spanTotal)).ToList();
            _points.Add(new DataPoint() { Time = dt, Value = value });
        }

        public bool MeasurementsAbove(float threshold)
        {
            if (_points == null || _points.Count == 0)
            {
                return false;
            }
            // Max over booleans is true as soon as any point exceeds the threshold, because true
            // sorts above false.
            return _points.Max(x => x.Value > threshold);
        }

        /// <summary>
        /// Fills the area under the series in three colours: below limit1, from limit1 up to
        /// limit2, and from limit2 up. Then it draws both limits as dashed lines. The band logic
        /// expects limit1 below limit2. Any exception replaces the chart with a centred "No valid
        /// measurements" text.
        /// </summary>
        public void GenerateChartSingleSeries(double limit1, double limit2, Color low, Color middle, Color high)
        {
            SolidBrush lowBrush = new SolidBrush(low);
            SolidBrush middleBrush = new SolidBrush(middle);
            SolidBrush highBrush = new SolidBrush(high);
            Pen axisPen = new Pen(Color.DarkGray, 2);
            try
            {
                // Needs two points: with one point, Minimum equals Maximum and the X mapping has
                // no range to divide by.
                if (_points.Count < 2)
                {
                    Graphics etg = Graphics.FromImage(_chartImg);
                    AddText(etg, new PointF(_startX + 10, _startY + 10), "Awaiting enough data...", new Font("Arial", FontWorldSize(8), GraphicsUnit.World), _defaultTextColor, StringAlignment.Near, Rotation.Rot0);
                }
                else
                {
                    // The X range is recomputed from the current points. The grid and labels drawn
                    // by CreateChart keep the range that held when the frame was built.
                    _axisX.Minimum = _points.Min(x => x.Time).ToOADate();
                    _axisX.Maximum = _points.Max(x => x.Time).ToOADate();

                    // Crossing points are inserted first, then everything is sorted by time, so
                    // each crossing lands between the two samples it interpolates.
                    List<DataPoint> axisCompensatedData = CompareToLimits(_points, limit1, limit2).OrderBy(x => x.Time).ToList();

                    List<DataPoint> lowPoints = new List<DataPoint>();
                    List<DataPoint> middlePoints = new List<DataPoint>();
                    List<DataPoint> highPoints = new List<DataPoint>();

                    // All three bands start on the baseline at the first time, so every polygon
                    // begins at zero.
                    lowPoints.Add(new DataPoint() { Time = axisCompensatedData[0].Time, Value = 0 });
                    middlePoints.Add(new DataPoint() { Time = axisCompensatedData[0].Time, Value = 0 });
                    highPoints.Add(new DataPoint() { Time = axisCompensatedData[0].Time, Value = 0 });

                    bool low_point = false;
                    bool middle_point = false;
                    bool high_point = false;

                    DataPoint prev = axisCompensatedData[0];

                    // Each point is placed at its real value in exactly one band list, and the
                    // other two lists get a zero at the same time. The three polygons therefore
                    // share x positions and drop to the baseline wherever their band is inactive.
                    // The flags record which band held the previous point so a transition can
                    // close or open the right band.
                    foreach (DataPoint p in axisCompensatedData)
                    {
                        if (p.Value < limit1)
                        {
                            // Coming straight from the high band, the high polygon is closed at
                            // the previous time.
                            if (high_point == true)
                            {
                                highPoints.Add(new DataPoint() { Time = prev.Time, Value = 0 });
                                high_point = false;
                            }

                            // Coming from the middle band, the low polygon rises to limit1 at the
                            // previous time, which is normally the limit1 crossing point, and the
                            // middle polygon drops to zero there.
                            if (middle_point == true)
                            {
                                lowPoints.Add(new DataPoint() { Time = prev.Time, Value = limit1 });
                                middlePoints.Add(new DataPoint() { Time = prev.Time, Value = 0 });
                                middle_point = false;
                            }
                            lowPoints.Add(p);
                            middlePoints.Add(new DataPoint() { Time = p.Time, Value = 0 });
                            highPoints.Add(new DataPoint() { Time = p.Time, Value = 0 });
                            low_point = true;
                        }
                        else if (p.Value < limit2)
                        {
                            //p.Value >= limit1                        
                            if (low_point == true)
                            {
                                // Coming from the low band, the low polygon is held at limit1 and
                                // then dropped to zero at this same time, and the middle polygon
                                // starts from zero here. The result is a vertical edge at the
                                // crossing.
                                low_point = false;
                                lowPoints.Add(new DataPoint() { Time = p.Time, Value = limit1 });
                                middlePoints.Add(new DataPoint() { Time = p.Time, Value = 0 });
                            }
                            // Coming from the high band, the middle polygon is lifted to limit2 at
                            // the previous time and the high polygon is closed there.
                            if (high_point == true)
                            {
                                high_point = false;
                                middlePoints.Add(new DataPoint() { Time = prev.Time, Value = limit2 });
                                highPoints.Add(new DataPoint() { Time = prev.Time, Value = 0 });
                            }

                            middlePoints.Add(p);
                            lowPoints.Add(new DataPoint() { Time = p.Time, Value = 0 });
                            highPoints.Add(new DataPoint() { Time = p.Time, Value = 0 });
                            middle_point = true;
                        }
                        else
                        {
                            //p.Value >= limit2
                            if (middle_point == true)
                            {
                                // Coming from the middle band, the middle polygon steps from
                                // limit2 down to zero at this time. On a rising segment the limit1
                                // and limit2 crossings come first, so a jump from low to high
                                // normally passes through the middle branch.
                                middle_point = false;
                                middlePoints.Add(new DataPoint() { Time = p.Time, Value = limit2 });
                                highPoints.Add(new DataPoint() { Time = p.Time, Value = 0 });
                            }
                            highPoints.Add(p);
                            middlePoints.Add(new DataPoint() { Time = p.Time, Value = 0 });
                            lowPoints.Add(new DataPoint() { Time = p.Time, Value = 0 });
                            high_point = true;
                        }
                        prev = p;
                    }

                    Graphics g = Graphics.FromImage(_chartImg);
                    // Times map to X through their OLE Automation date and values map to Y, both
                    // through the axis Bounds.
                    List<Point> lowPixelPositions = ConvertToPixelPositions(lowPoints);
                    List<Point> middlePixelPositions = ConvertToPixelPositions(middlePoints);
                    List<Point> highPixelPositions = ConvertToPixelPositions(highPoints);

                    //Add start and end points at baseline

                    lowPixelPositions.Insert(0, new Point(_startX, (PixelYfromValue(0))));
                    // Each polygon is extended to both ends of the plot on the value-0 line, so it
                    // closes along the baseline across the full width.
                    lowPixelPositions.Add(new Point(_startX + _chartWidth, (PixelYfromValue(0))));

                    middlePixelPositions.Insert(0, new Point(_startX, (PixelYfromValue(0))));
                    highPixelPositions.Insert(0, new Point(_startX, (PixelYfromValue(0))));

                    middlePixelPositions.Add(new Point(_startX + _chartWidth, (PixelYfromValue(0))));
                    highPixelPositions.Add(new Point(_startX + _chartWidth, (PixelYfromValue(0))));

                    // Bands are filled low, then middle, then high, so a later band covers an
                    // earlier one where their shapes overlap.
                    if (lowPixelPositions.Count > 1)
                    {
                        g.FillPolygon(lowBrush, lowPixelPositions.ToArray());
                    }
                    if (middlePixelPositions.Count > 1)
                    {
                        g.FillPolygon(middleBrush, middlePixelPositions.ToArray());
                    }
                    if (highPixelPositions.Count > 1)
                    {
                        g.FillPolygon(highBrush, highPixelPositions.ToArray());
                    }

                    Pen l1Pen = new Pen(Brushes.DarkGoldenrod, 2);
                    l1Pen.DashStyle = DashStyle.Dash;
                    // Dashed limit lines run across the plot width at the pixel rows of limit1 and
                    // limit2.
                    g.DrawLine(l1Pen, _startX, PixelYfromValue(limit1), _startX + _chartWidth, PixelYfromValue(limit1));
                    Pen l2Pen = new Pen(Brushes.DarkRed, 2);
                    l2Pen.DashStyle = DashStyle.Dash;
                    g.DrawLine(l2Pen, _startX, PixelYfromValue(limit2), _startX + _chartWidth, PixelYfromValue(limit2));

                    l1Pen.Dispose();
                    l2Pen.Dispose();
                }
            }
            catch
            {
                // The text is centred on the whole image, over whatever the frame already shows.
                Graphics etg = Graphics.FromImage(_chartImg);
                AddText(etg, new PointF(_chartImg.Width / 2, _chartImg.Height / 2), "No valid measurements", new Font("Arial", FontWorldSize(14), GraphicsUnit.World), _defaultTextColor, StringAlignment.Center, Rotation.Rot0);
            }
            axisPen.Dispose();
            lowBrush.Dispose();
            middleBrush.Dispose();
            highBrush.Dispose();
        }

        /// <summary>
        /// Picks a tick interval in days: the candidate nearest to one sixth of the span.
        /// </summary>
        private double GetInterval(TimeSpan totalChartSpan)
        {
            //return the interval closest to totalchartspan/6

            double interval = 1;
            // The candidates run from one minute, 1/1440 of a day, up through minutes and hours to
            // whole days and 30 days.
            List<double> intervals = new List<double>() { 1.0 / 1440, 1.0 / 720, 5.0 / 1440, 1.0 / 144, 1.0 / 96, 1.0 / 48, 1.0 / 24, 1.0 / 12, 1.0 / 6, 1.0 / 3, 1.0 / 2, 1.0, 2.0, 3.0, 4.0, 5.0, 6.0, 7.0, 30.0 };
            double actual = totalChartSpan.TotalDays / 6;

            // On a tie the later candidate wins, because the strict < keeps y. A 12-hour span
            // gives 0.5/6 = 1/12 of a day, which picks the two-hour entry.
            interval = intervals.Aggregate((x, y) => Math.Abs(x - actual) < Math.Abs(y - actual) ? x : y);

            return interval;
        }

        /// <summary>
        /// Builds a fresh bitmap with a white fill, the background, the title, the grid, the axis
        /// labels and the axis titles. It also sets the layout fields and the axis Bounds that
        /// every later drawing call depends on.
        /// </summary>
        private Image GenerateChartBasics(int width, int height, int footerHeight, string title, Image background)
        {
            // With no points, the X axis keeps its current Minimum, Maximum and Interval.
            if (_points.Count > 0)
            {
                _axisX.Maximum = _points.Max(x => x.Time).ToOADate();
                _axisX.Minimum = _points.Min(x => x.Time).ToOADate();
                var span = DateTime.FromOADate(_axisX.Maximum) - DateTime.FromOADate(_axisX.Minimum);
                _axisX.Interval = GetInterval(span);
            }

            // Fonts are given in world units scaled by FontWorldSize, so text size does not come
            // from a point size at the 600 dpi resolution set below.
            Bitmap image = new Bitmap(width, height, PixelFormat.Format32bppRgb);
            image.SetResolution(600.0f, 600.0f);
            Graphics g = Graphics.FromImage(image);
            g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            // paint the background
            g.FillRectangle(Brushes.White, new Rectangle(0, 0, width, height));
            // Without a title, the background starts at the top and the plot at y 10. With a
            // title, a 30 px band is left for it and the plot starts at y 50.
            if (title == "")
            {
                _startY = 10;
                g.DrawImage(background, new Rectangle(0, 0, width, height - footerHeight));
            }
            else
            {
                _startY = 50;
                g.DrawImage(background, new Rectangle(0, 30, width, height - 30 - footerHeight));
            }

            // Example: 600×400 with a 50 px footer and a title gives _chartHeight 280, _chartWidth
            // 530 and an X axis 260 px below y 50, that is at y 310.
            _chartHeight = height - _startY - 20 - footerHeight;
            _startX = 50;
            _chartWidth = width - _startX - 20;
            _xaxisStart = _chartHeight - 20;

            // Only Left and Width of the X bounds and Top and Height of the Y bounds feed the
            // pixel mapping; the thickness of 1 has no effect there.
            _axisX.Bounds = new Rectangle(_startX, _startY + _xaxisStart, _chartWidth, 1);
            _axisY.Bounds = new Rectangle(_startX, _startY, 1, _xaxisStart);

            // Near alignment places the title's left edge at x 0 and centres it vertically on y
            // 10.
            AddText(g, new PointF(0, 10), title, new Font("Arial", FontWorldSize(8), FontStyle.Bold, GraphicsUnit.World), _defaultTextColor, StringAlignment.Near, Rotation.Rot0);
            AddChart(g, new Rectangle(_startX, _startY, _chartWidth, _xaxisStart), _axisX, _axisY);
            // Y labels are right-aligned 10 px left of the plot and centred on their grid lines.
            AddYaxisLabels(g, new Font("Arial", FontWorldSize(6), GraphicsUnit.World), _defaultTextColor, new Point(_startX - 10, _startY), _xaxisStart, _axisY);
            AddXaxisLabels(g, new Font("Arial", FontWorldSize(6), GraphicsUnit.World), _defaultTextColor, new Point(_startX, _startY + _xaxisStart + 15), _chartWidth, _axisX);
            // Drawn rotated so it reads bottom to top; AddText maps the point through the
            // rotation.
            AddYaxisTitle(g, new Font("Arial", FontWorldSize(8), GraphicsUnit.World), _defaultTextColor, new Point(10, _chartHeight / 2), _chartHeight, _axisY);
            // The X axis title is right-aligned to the plot's right end, 25 px below the axis.
            AddText(g, new PointF(_startX + _chartWidth, _startY + _xaxisStart + 25), _axisX.Title, new Font("Arial", FontWorldSize(8), GraphicsUnit.World), _defaultTextColor, StringAlignment.Far, Rotation.Rot0);

            return image;
        }
        
        /// <summary>
        /// Returns a new image. It has a white 30 px top bar, a 3 px red frame around the area
        /// below it down to the footer, and the title in red.
        /// </summary>
        private Image GenerateAlarmOverlay(int width, int height, int footerHeight, string title)
        {
            // The default pixel format carries alpha, and undrawn pixels stay transparent, so the
            // result can be laid over a chart.
            Bitmap image = new Bitmap(width, height);
            
            try
            {
                image.SetResolution(300.0f, 300.0f);
                Graphics g = Graphics.FromImage(image);

                // paint the white top bar
                g.FillRectangle(Brushes.White, new Rectangle(0, 0, width, 30));
                //paint a red square around the graph window
                Pen redPen = new Pen(Color.Red, 3);
                g.DrawRectangle(redPen, new Rectangle(1, 30, width - 3, height - 30 - footerHeight - 2));
                redPen.Dispose();

                // Updates the shared layout fields but not the axis Bounds.
                _startY = 50;
                _chartHeight = height - _startY - 20 - footerHeight;
                _startX = 70;
                _chartWidth = width - _startX - 20;
                _xaxisStart = _chartHeight - 20;

                // An exception from any drawing step above is swallowed, and the partly drawn
                // image is still returned.
                AddText(g, new PointF(0, 10), title, new Font("Arial", FontWorldSize(8), FontStyle.Bold, GraphicsUnit.World), Color.Red, StringAlignment.Near, Rotation.Rot0);
            }
            catch
            {
            }
            return image;
        }

        /// <summary>
        /// Scales a size by 1.5 into world units. For example, 8 becomes 12.
        /// </summary>
        private float FontWorldSize(float pixelSize)
        {
            return 1.5f * pixelSize;
        }

        /// <summary>
        /// Fills the plot white and draws light grey grid lines. Vertical lines start one tick in
        /// from the left, and horizontal lines run from the top down to the bottom. It then adds a
        /// grey frame and dark grey axis lines on the left and bottom.
        /// </summary>
        private void AddChart(Graphics g, Rectangle rect, Axis axisX, Axis axisY)
        {
            int xorig = rect.X;

            g.FillRectangle(Brushes.White, rect);

            // Pixel spacing is the width divided by the tick count. For example, a range of 10
            // with interval 1 over 530 px gives lines every 53 px.
            double steps = ((axisX.Maximum - _axisX.Minimum) / axisX.Interval);
            double xstep = rect.Width / steps;

            Pen p = new Pen(Color.LightGray);
            double x = rect.Left + xstep;
            while (x < rect.Left + rect.Width)
            {
                g.DrawLine(p, (int)x, rect.Top, (int)x, rect.Top + rect.Height);
                x += xstep;
            }

            // The Y tick count is truncated to an int. 0..140 by 10 gives 14 steps, which over 260
            // px is about 18.57 px apart.
            int ysteps = (int)((axisY.Maximum - axisY.Minimum) / axisY.Interval);
            xstep = rect.Height / ((double)ysteps);
            double y = (double)rect.Top;
            // Includes the top line and aims at the bottom. Accumulated rounding in y can leave
            // the last line undrawn.
            while (y <= (double)rect.Top + (double)rect.Height)
            {
                g.DrawLine(p, rect.Left, (int)y, rect.Left + rect.Width, (int)y);
                y += xstep;
            }

            g.DrawRectangle(p, rect);
            p.Dispose();

            p = new Pen(Color.DarkGray, 2);
            g.DrawLine(p, rect.Left, rect.Top, rect.Left, rect.Top + rect.Height);
            g.DrawLine(p, rect.Left, rect.Top + rect.Height, rect.Left + rect.Width, rect.Top + rect.Height);
            p.Dispose();
        }

        /// <summary>
        /// Height is passed but not used in the call.
        /// </summary>
        private void AddYaxisTitle(Graphics g, Font font, Color color, Point origin, int height, Axis axis)
        {
            AddText(g, origin, axis.Title, font, color, StringAlignment.Center, Rotation.Rot270);
        }

        /// <summary>
        /// Writes values from Maximum at the top downward, one per grid line, each right-aligned at
        /// origin.X and centred on its line.
        /// </summary>
        private void AddYaxisLabels(Graphics g, Font font, Color color, Point origin, int height, Axis axis)
        {
            int x = origin.X;
            int y = origin.Y;

            // Pixel step per interval. For example, 260 px over 14 intervals gives about 18.57 px.
            double inc = height / ((axis.Maximum - axis.Minimum) / (float)axis.Interval);

            double p = axis.Maximum;
            double prevY = 0;
            for (double pos = y; pos <= y + height; pos += inc)
            {
                // A label is skipped if its line falls inside the previous label's text height,
                // though p still moves down a step. This thins the labels when the text is taller
                // than the step.
                if (prevY < pos)
                {
                    string text = "";
                    text = p.ToString();

                    AddText(g, new PointF(x, (float)pos), text, font, color, StringAlignment.Far, Rotation.Rot0);

                    prevY = pos + TextHeight(g, text, font);
                }
                p -= axis.Interval;
            }
        }

        /// <summary>
        /// Places one label per tick, centred on the tick, from the first tick after Minimum up to
        /// just before the right end. The text depends on the axis type, and Ynumber draws nothing.
        /// </summary>
        private void AddXaxisLabels(Graphics g, Font font, Color color, Point origin, int width, Axis axis)
        {
            double steps = ((axis.Maximum - axis.Minimum) / (float)axis.Interval);
            double inc = width / steps;
            double p = axis.Minimum;
            // The label at Minimum, on the left edge, is not drawn.
            p += axis.Interval; //avoid t0
            double prevX = 0;
            for (double pos = origin.X + inc; pos < origin.X + width; pos += inc)
            {
                // A label is drawn only if its tick lies past the end of the previous label. A
                // tick that produced no text sets prevX back to its own position.
                if (prevX < pos)
                {
                    string text = "";

                    if (axis.AxisType == Axis.AxisTypes.Xnumber)
                    {
                        text = p.ToString();
                        AddText(g, new PointF((float)pos, origin.Y), text, font, color, StringAlignment.Center, Rotation.Rot0);
                    }
                    else if (axis.AxisType == Axis.AxisTypes.Xtext)
                    {
                        // Only ticks whose value equals a stored XtextValue get text.
                        if (_xTextValues.Exists(q => q.Value == p))
                        {
                            XtextValue xTextValue = _xTextValues.First(q => q.Value == p);
                            text = xTextValue.Text;
                            AddText(g, new PointF((float)pos, origin.Y), text, font, color, StringAlignment.Center, Rotation.Rot0);
                        }
                    }
                    else if (axis.AxisType == Axis.AxisTypes.Xtime)
                    {
                        DateTime labelTime = DateTime.FromOADate(p);
                        TimeSpan span = DateTime.FromOADate(axis.Maximum) - DateTime.FromOADate(axis.Minimum);
                        float yTime = origin.Y;
                        // Over more than a day, the label shows day-month on a first line and
                        // hour:minute below, moved down 10 px. Over more than two minutes it shows
                        // hour:minute, such as "14:05". Otherwise it adds seconds, such as
                        // "14:05:30".
                        if (span.TotalDays > 1)
                        {
                            yTime += 10;
                            text = string.Format("{0:00}-{1:00}\n{2:00}:{3:00}", labelTime.Day, labelTime.Month, labelTime.Hour, labelTime.Minute);
                        }
                        else if (span.TotalMinutes > 2)
                        {
                            text = string.Format("{0:00}:{1:00}", labelTime.Hour, labelTime.Minute);
                        }
                        else
                        {
                            text = string.Format("{0:00}:{1:00}:{2:00}", labelTime.Hour, labelTime.Minute, labelTime.Second);
                        }
                        AddText(g, new PointF((float)pos, yTime), text, font, color, StringAlignment.Center, Rotation.Rot0);
                    }
                    // The measured width is truncated to int by TextWidth.
                    prevX = pos + TextWidth(g, text, font);
                }
                p += axis.Interval;
            }
        }

        private int TextWidth(Graphics g, string text, Font font)
        {
            SizeF t = g.MeasureString(text, font);
            return (int)t.Width;
        }

        private int TextHeight(Graphics g, string text, Font font)
        {
            SizeF t = g.MeasureString(text, font);
            return (int)t.Height;
        }

        /// <summary>
        /// Draws text inside a rectangle sized to the measured text. The same alignment is used
        /// horizontally and vertically, so Center centres the text on the point, while Near and Far
        /// put the left or right edge at point.X and centre the text vertically on point.Y. Returns
        /// the unrotated measured width so callers can lay out the next item.
        /// </summary>
        private int AddText(Graphics g, PointF point, string text, Font font, Color color, StringAlignment alignment, Rotation rot)
        {
            StringFormat stringFormat = new StringFormat();

            stringFormat.Alignment = alignment;
            // Because the rectangle equals the measured size, this vertical alignment still leaves
            // the text centred on point.Y.
            stringFormat.LineAlignment = alignment;

            SizeF stringSize = new SizeF();
            stringSize = g.MeasureString(text, font);
            SizeF bounds = g.VisibleClipBounds.Size;
            SolidBrush brush = new SolidBrush(color);

            // Rotating 270° after translating by the visible height maps a drawing position (u, v)
            // to device (v, H − u). The text reads bottom to top, rectangle X runs upward from the
            // bottom edge, and rectangle Y becomes the horizontal position.
            if (rot == Rotation.Rot270)
            {
                g.TranslateTransform(0, bounds.Height);
                g.RotateTransform(270);
                if (alignment == StringAlignment.Center)
                {
                    g.DrawString(text, font, brush, new RectangleF(point.Y + stringSize.Width / 2, point.X, stringSize.Width, stringSize.Height), stringFormat);
                }
                else if (alignment == StringAlignment.Far)
                {
                    g.DrawString(text, font, brush, new RectangleF(point.X - stringSize.Width, point.Y - stringSize.Height / 2, stringSize.Width, stringSize.Height), stringFormat);
                }
                else if (alignment == StringAlignment.Near)
                {
                    g.DrawString(text, font, brush, new RectangleF(point.X, point.Y - stringSize.Height / 2, stringSize.Width, stringSize.Height), stringFormat);
                }
                // Clears the whole transform, including any set by the caller before this call.
                g.ResetTransform();
            }
            else if (rot == Rotation.Rot0)
            {
                if (alignment == StringAlignment.Center)
                {
                    g.DrawString(text, font, brush, new RectangleF(point.X - stringSize.Width / 2, point.Y - stringSize.Height / 2, stringSize.Width, stringSize.Height), stringFormat);
                }
                else if (alignment == StringAlignment.Far)
                {
                    g.DrawString(text, font, brush, new RectangleF(point.X - stringSize.Width, point.Y - stringSize.Height / 2, stringSize.Width, stringSize.Height), stringFormat);
                }
                else if (alignment == StringAlignment.Near)
                {
                    g.DrawString(text, font, brush, new RectangleF(point.X, point.Y - stringSize.Height / 2, stringSize.Width, stringSize.Height), stringFormat);
                }
            }
            brush.Dispose();
            // Returns the width even for the rotated case, where it is the text's vertical extent.
            return (int)stringSize.Width;
        }

        /// <summary>
        /// Linear map over the X bounds. For example, with Left 50, Width 530 and a range of 0..10,
        /// value 5 gives 50 + 530·5/10 = 315. The cast truncates toward zero.
        /// </summary>
        private int PixelXfromValue(double value)
        {
            return (int)(_axisX.Bounds.Left + (_axisX.Bounds.Width) * (value - _axisX.Minimum) / (_axisX.Maximum - _axisX.Minimum));
        }

        /// <summary>
        /// Value 0 maps to the bottom edge, and a value equal to the range maps to the top; Minimum
        /// itself is not subtracted. With Top 50, Height 260 and a range of 0..140, 70 gives 50 +
        /// 260 − 130 = 180.
        /// </summary>
        private int PixelYfromValue(double value)
        {
            return (int)(_axisY.Bounds.Top + _axisY.Bounds.Height - (_axisY.Bounds.Height) * value / (_axisY.Maximum - _axisY.Minimum));
        }

        /// <summary>
        /// Returns one pixel point per data point in the same order, with the time converted
        /// through ToOADate.
        /// </summary>
        private List<Point> ConvertToPixelPositions(List<DataPoint> datapoints)
        {
            List<Point> pixelPositions = new List<Point>();

            int i = 0;
            foreach (DataPoint p in datapoints)
            {
                Point tp = new Point();
                tp.X = PixelXfromValue(p.Time.ToOADate());
                tp.Y = PixelYfromValue(p.Value);
                pixelPositions.Add(tp);
                i++;
            }
            return pixelPositions;
        }

        /// <summary>
        /// Returns the input points plus extra points where a straight segment between neighbours
        /// crosses limit1 or limit2. At the first point, and at the last, it adds points at a limit
        /// when the value lies above it. These extra points give the band polygons exact edges at
        /// the limits. On an empty list, prev stays null, the access after the loop throws, and the
        /// catch logs the error and returns the empty list.
        /// </summary>
        private List<DataPoint> CompareToLimits(List<DataPoint> datapoints, double limit1, double limit2)
        {
            List<DataPoint> axisCompensatedData = new List<DataPoint>();
            DataPoint prev = null;
            try
            {
                foreach (DataPoint p in datapoints)
                {
                    // A point with the same time as its predecessor is handled like the first
                    // point, which avoids a zero time difference in the slope.
                    if (prev == null || p.Time == prev.Time)
                    {
                        if (p.Value > limit1)
                        {
                            axisCompensatedData.Add(new DataPoint() { Time = p.Time, Value = limit1 });
                        }
                        if (p.Value > limit2)
                        {
                            axisCompensatedData.Add(new DataPoint() { Time = p.Time, Value = limit2 });
                        }
                    }
                    else
                    {
                        // The test is true when exactly one of the two values is at or above the
                        // limit, meaning the segment crosses it.
                        if ((p.Value >= limit1 && prev.Value < limit1) || (prev.Value >= limit1 && p.Value < limit1))
                        {
                            //OA dates are linear
                            double slope = (p.Value - prev.Value) / (p.Time.ToOADate() - prev.Time.ToOADate());
                            // Solves the line through both points for the time where it reaches
                            // the limit. For example, prev (0.0, 50), p (1.0, 70) and limit 60
                            // give slope 20, b 50 and a (60 − 50)/20 = 0.5. The point is added
                            // only if IsValidOaDate accepts a.
                            double b = p.Value - (slope * p.Time.ToOADate());
                            double a = (limit1 - b) / slope;
                            if (a.IsValidOaDate() == true)
                            {
                                axisCompensatedData.Add(new DataPoint() { Time = DateTime.FromOADate(a), Value = limit1 });
                            }
                        }

                        if ((p.Value >= limit2 && prev.Value < limit2) || (prev.Value >= limit2 && p.Value < limit2))
                        {
                            //OA dates are linear
                            double slope = (p.Value - prev.Value) / (p.Time.ToOADate() - prev.Time.ToOADate());
                            double b = p.Value - (slope * p.Time.ToOADate());
                            double a = (limit2 - b) / slope;
                            if (a.IsValidOaDate() == true)
                            {
                                axisCompensatedData.Add(new DataPoint() { Time = DateTime.FromOADate(a), Value = limit2 });
                            }
                        }
                    }
                    axisCompensatedData.Add(p);
                    prev = p;
                }
                // The last point is followed by limit2 and then limit1 at its own time, so a band
                // that ends above a limit steps down at the end.
                if (prev.Value > limit2)
                {
                    axisCompensatedData.Add(new DataPoint() { Time = prev.Time, Value = limit2 });
                }
                if (prev.Value > limit1)
                {
                    axisCompensatedData.Add(new DataPoint() { Time = prev.Time, Value = limit1 });
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log("CompareToLimits ez: " + ex.Message);
            }
            return axisCompensatedData;
        }

        /// <summary>
        /// Writes the same centred message as the failure path of GenerateChartSingleSeries onto
        /// the current image.
        /// </summary>
        public void SetNoValidDataImage()
        {
            Graphics g = Graphics.FromImage(_chartImg);
            AddText(g, new PointF(_chartImg.Width / 2, _chartImg.Height / 2), "No valid measurements", new Font("Arial", FontWorldSize(14), GraphicsUnit.World), _defaultTextColor, StringAlignment.Center, Rotation.Rot0);
        }

        /// <summary>
        /// One sample of the single series: a time and its value.
        /// </summary>
        internal class DataPoint
        {
            public DateTime Time { get; set; }
            public double Value { get; set; }
        }

        /// <summary>
        /// One text label for an Xtext axis, tied to an exact tick value.
        /// </summary>
        internal class XtextValue
        {
            public double Value { get; set; }
            public string Text { get; set; }
        }

        internal class PointD
        {
            public double X { get; set; }
            public double Y { get; set; }
        }

        /// <summary>
        /// One entry for AddLegendsBelow: the swatch colour and its text.
        /// </summary>
        public class Legend
        {
            public string Text { get; set; }
            public Color Color { get; set; }
        }

        /// <summary>
        /// Range, tick interval, title and pixel bounds of one axis. Chart reads these for grid
        /// lines, labels and the value-to-pixel mapping.
        /// </summary>
        internal class Axis
        {
            public enum AxisTypes
            {
                Xtime, Xnumber, Xtext, Ynumber
            };

            public Axis(AxisTypes type, string title, double min, double max, double interval)
            {
                AxisType = type;
                Title = title;
                Minimum = min;
                Maximum = max;
                Interval = interval;
            }

            public AxisTypes AxisType { get; set; }
            public string Title { get; set; }
            public double Minimum { get; set; }
            public double Maximum { get; set; }
            public double Interval { get; set; }
            /// <summary>
            /// Pixel rectangle set by GenerateChartBasics.
            /// </summary>
            public Rectangle Bounds { get; set; }
        }

        internal class Series
        {
            public List<PointD> Points { get; set; }
            public string Legend { get; set; }
            public Color SeriesColor { get; set; }
        }

        public enum ChartTypes
        {
            Columns, AreaSpecial
        }

        /// <summary>
        /// Rot270 draws text running bottom to top; Rot0 draws it level.
        /// </summary>
        enum Rotation
        {
            Rot270, Rot0
        }
    }
}
