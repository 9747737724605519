/*
 * Renders the background of a time-based chart onto a white bitmap: optional colour bands, light
 * grid lines, darker axes, axis labels and titles. The constructor turns the time range into an x
 * axis in OLE Automation days and picks a line interval near a sixth of the span;
 * ForceXaxisInterval can replace that interval before Create runs. X positions are scaled over the
 * frame width minus the left and right insets, the same scale ColumnSeries uses, so lines and
 * labels line up with the columns drawn over the image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Drawing.Imaging;

namespace ElreTec.Controller.Reporting
{
    public class Grid
    {
        private int _leftPadding;
        private int _rightPadding;
        private float _lower;
        private float _upper;

        internal class Axis
        {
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
            public Rectangle Bounds { get; set; }
            public enum AxisTypes
            {
                Xtime,
                Xnumber,
                Xtext,
                Ynumber,
            }
        }

        /// <summary>
        /// Placeholders only; the constructor always replaces both axes.
        /// </summary>
        private Axis _axisX = new Axis(Axis.AxisTypes.Xnumber, "STUE", 0, 10, 1);
        private Axis _axisY = new Axis(Axis.AxisTypes.Ynumber, "SPL(dB)", 0, 140, 10);

        public Grid(DateTime start, DateTime end, double yMin, double yMax, string xTitle, string yTitle, int leftPadding = 0, int rightPadding = 0, float lower = 0, float upper = 0)
        {
            // Both ends are stored as OADate values, so the interval and every x computation work
            // in days.
            _axisX = new Axis(Axis.AxisTypes.Xtime, xTitle, start.ToOADate(), end.ToOADate(), GetInterval(end - start));
            _axisY = new Axis(Axis.AxisTypes.Ynumber, yTitle, yMin, yMax, 10);
            _leftPadding = leftPadding;
            _rightPadding = rightPadding;
            // Band limits in y units; when both are zero the bands are turned off.
            _lower = lower;
            _upper = upper;
        }

        public void ForceXaxisInterval(TimeSpan interval)
        {
            // Converted to days to match the axis unit; for example, one hour becomes 1/24, about
            // 0.0417.
            _axisX.Interval = interval.TotalDays;
        }

        public Image Create(int width, int height, Rectangle grid)
        {
            Bitmap _image = new Bitmap(width, height, PixelFormat.Format32bppRgb);
            _image.SetResolution(600, 600);
            _image.MakeTransparent(Color.White);
            Graphics g = Graphics.FromImage(_image);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            g.FillRectangle(Brushes.White, new Rectangle(0, 0, width, height));

            int paddingTop = grid.Y;
            // The frame's height is used as both paddingBottom and borderHeight, and the y title
            // is centred on half of it.
            int paddingBottom = grid.Height;
            int borderLeft = grid.X;
            int borderWidth = grid.Width;
            int borderHeight = paddingBottom;

            // The y bounds must be set before CreateBackgroundLimits, which reads their height to
            // scale the bands.
            _axisX.Bounds = new Rectangle(borderLeft, paddingTop + borderHeight, borderWidth, 1);
            _axisY.Bounds = new Rectangle(borderLeft, paddingTop, 1, borderHeight);
            
            Font gridLabelFont = new Font("Arial", ReportingHelpers.FontWorldSize(6), GraphicsUnit.World);
            Font titleFont = new Font("Arial", ReportingHelpers.FontWorldSize(8), GraphicsUnit.World);
            Rectangle gridArea = new Rectangle(borderLeft, paddingTop, borderWidth, borderHeight);
            // Bands are painted before the grid so the lines stay visible on top of them.
            CreateBackgroundLimits(g, gridArea, _axisY, _lower, _upper);
            AddGrid(g, gridArea, _axisX, _axisY, _leftPadding, _rightPadding);

            AddYaxisLabels(g, gridLabelFont, Color.Black, new Point(borderLeft - 10, paddingTop), borderHeight, _axisY);
            // X labels start after the left inset and span only the inner width, matching the grid
            // lines.
            AddXaxisLabels(g, gridLabelFont, Color.Black, new Point(borderLeft + _leftPadding, paddingTop + borderHeight + 10), borderWidth - (_leftPadding + _rightPadding), _axisX);
            AddYaxisTitle(g, titleFont, Color.Black, new Point(10, paddingBottom / 2), paddingBottom, _axisY);
            // The x title is right-aligned to the frame's right edge, 25 px below the axis.
            ReportingHelpers.AddText(g, new PointF(borderLeft + borderWidth, paddingTop + borderHeight + 25), _axisX.Title, titleFont, Color.Black, StringAlignment.Far, ReportingHelpers.Rotation.Rot0);

            return _image;
        }

        /// <summary>
        /// Fills up to three horizontal bands: green from 0 to lower, yellow from lower to upper,
        /// and red from upper to the axis maximum. With height 400 and maximum 140, lower 55 and
        /// upper 65 give band tops at 242.9, 214.3 and 0 px. A band whose computed height is not
        /// positive, such as when upper is below lower, is skipped.
        /// </summary>
        private void CreateBackgroundLimits(Graphics g, Rectangle gridRect, Axis yaxis, float lower, float upper)
        {
            if (lower == 0 && upper == 0)
                return;

            // Alpha 204 of 255 is used for every band colour.
            int opacity = 204;

            Tuple<double, double> coef = GetYcoefficients(yaxis.Bounds.Height, yaxis.Maximum);
            double zero = coef.Item1 * 0 + coef.Item2;
            double low = coef.Item1 * lower + coef.Item2;
            double high = coef.Item1 * upper + coef.Item2;
            double max = coef.Item1 * yaxis.Maximum + coef.Item2;

            double height = zero - low;
            if(height > 0)
            {
                RectangleF rect = new RectangleF(gridRect.Left, gridRect.Top + (float)low, gridRect.Width, (float)height);
                // An angle of 90 makes the gradient run vertically through the band.
                using (Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(rect, Color.FromArgb(opacity, 121, 199, 100), Color.FromArgb(opacity, 200, 234, 187), 90))
                {
                    g.FillRectangle(b, rect);
                }
            }

            height = low - high;
            if(height > 0)
            {
                RectangleF rect = new RectangleF(gridRect.Left, gridRect.Top + (float)high, gridRect.Width, (float)height);
                using (Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(rect, Color.FromArgb(opacity, 237, 210, 067), Color.FromArgb(opacity, 254, 250, 183), 90))
                {
                    g.FillRectangle(b, rect);
                }
            }
            
            height = high - max;
            if(height > 0)
            {
                RectangleF rect = new RectangleF(gridRect.Left, gridRect.Top + (float)max, gridRect.Width, (float)height);
                using (Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(rect, Color.FromArgb(opacity, 255, 151, 153), Color.FromArgb(opacity, 255, 113, 115), 90))
                {
                    g.FillRectangle(b, rect);
                }
            }
        }

        /// <summary>
        /// Maps 0 to height and maxY to 0, the same mapping ColumnSeries uses for its columns.
        /// </summary>
        private Tuple<double, double> GetYcoefficients(double height, double maxY)
        {
            double a = (double)height / (0.0 - maxY);
            double b = height - a * 0;
            return new Tuple<double, double>(a, b);
        }

        /// <summary>
        /// Chooses the candidate interval closest to a sixth of the span; candidates are in days
        /// and run from one minute to 30 days. A one-day span wants 1/6 day and gets 4 hours, and a
        /// two-day span gets 8 hours. On a tie the later, larger candidate wins, because Aggregate
        /// keeps y unless x is strictly closer.
        /// </summary>
        private double GetInterval(TimeSpan totalChartSpan)
        {
            double result = 1.0;

            List<double> possibleIntervals = new List<double>()
            {
                1.0/1440, 2.0/1440, 5.0/1440, 10/1440.0, 15/1440.0, 30/1440.0, 60/1440.0, 60*2/1440.0, 4.0/24.0, 8.0/24.0, 12/24.0, 1, 2, 3, 4, 5, 6, 7, 30,
            };
            double actual = totalChartSpan.TotalDays / 6; //6 is number of block that will be created
            result = possibleIntervals.Aggregate((x, y) => (Math.Abs(x - actual) < Math.Abs(y - actual) ? x : y));
            return result;
        }

        private void AddGrid(Graphics g, Rectangle rect, Axis axisX, Axis axisY, int leftPadding, int rightPadding)
        {
            Tuple<double, double> coeficXindex = GetXcoefficients(rect.Width - leftPadding - rightPadding, DateTime.FromOADate(axisX.Minimum), DateTime.FromOADate(axisX.Maximum));
            Pen p = new Pen(Color.LightGray);
            // Vertical lines start at the range start and step by the interval, so they are not
            // snapped to round clock times.
            for (double time = axisX.Minimum; time <= axisX.Maximum; time += axisX.Interval)
            {
                double tempX = coeficXindex.Item1 * time + coeficXindex.Item2;
                tempX += rect.Left + _leftPadding;
                g.DrawLine(p, (float)tempX, rect.Top, (float)tempX, rect.Top + rect.Height);
            }

            int rows = (int)((axisY.Maximum - axisY.Minimum) / axisY.Interval);
            double labelDistance = (double)rect.Height / rows;
            for (double y = (float)rect.Top; y <= rect.Top + rect.Height; y += labelDistance)
            {
                g.DrawLine(p, rect.Left, (int)y, rect.Left + rect.Width, (int)y);
            }
            g.DrawRectangle(p, rect);
            p.Dispose();
            // The left and bottom axis lines are redrawn darker over the light border.
            p = new Pen(Color.DarkGray, 1f);
            g.DrawLine(p, rect.Left, rect.Top, rect.Left, rect.Top + rect.Height);
            g.DrawLine(p, rect.Left, rect.Top + rect.Height, rect.Left + rect.Width, rect.Top + rect.Height);
            p.Dispose();


        }

        /// <summary>
        /// Labels run from Maximum at the top downward by Interval, right-aligned at origin.X. A
        /// label is skipped when its y falls inside the previous label's text height, which thins
        /// out labels on short frames.
        /// </summary>
        private void AddYaxisLabels(Graphics g, Font font, Color color, Point origin, int height, Axis axis)
        {
            int x = origin.X;
            int y = origin.Y;
            double labelDistance = (double)height / ((axis.Maximum - axis.Minimum) / (float)axis.Interval);
            double value = axis.Maximum;
            double lastTextEndY = 0; // when new test vertical position is lower then this, it will be written. This is to prevent text to overlap
            for (double labelY = y; labelY <= y + height; labelY += labelDistance)
            {
                if (lastTextEndY < labelY)
                {
                    string text = "";
                    text = value.ToString();
                    ReportingHelpers.AddText(g, new PointF(x, (float)labelY), text, font, color, StringAlignment.Far, ReportingHelpers.Rotation.Rot0);
                    lastTextEndY = labelY + ReportingHelpers.TextHeight(g, text, font);
                }
                value -= axis.Interval;
            }
        }

        /// <summary>
        /// Maps the OADate start to 0 and the end to width; width is promoted to double before the
        /// division.
        /// </summary>
        private Tuple<double, double> GetXcoefficients(int width, DateTime startTime, DateTime endTime)
        {
            double a = width / (endTime.ToOADate() - startTime.ToOADate());
            double b = 0 - a * startTime.ToOADate();
            return new Tuple<double, double>(a, b);
        }

        /// <summary>
        /// val advances in step with time, so each label shows its own line's time.
        /// </summary>
        private void AddXaxisLabels(Graphics g, Font font, Color color, Point origin, int width, Axis axis)
        {
            Tuple<double, double> coefX = GetXcoefficients(width, DateTime.FromOADate(axis.Minimum), DateTime.FromOADate(axis.Maximum));
            float y = origin.Y;
            double val = axis.Minimum;
            double lastTextEndX = 0; // when new test horizontal position is lower then this, it will be written. This is to prevent text to overlap
            for (double time = axis.Minimum; time <= axis.Maximum; time += axis.Interval)
            {
                double x = coefX.Item1 * time + coefX.Item2;
                x += origin.X;
                if (lastTextEndX < x)
                {
                    string text = "";
                    if (axis.AxisType == Grid.Axis.AxisTypes.Xnumber)
                    {
                        text = val.ToString();
                        ReportingHelpers.AddText(g, new PointF((float)x, origin.Y), text, font, color, StringAlignment.Center, ReportingHelpers.Rotation.Rot0);
                    }
                    else if (axis.AxisType == Grid.Axis.AxisTypes.Xtime)
                    {
                        DateTime dt = DateTime.FromOADate(val);
                        TimeSpan totalTime = DateTime.FromOADate(axis.Maximum) - DateTime.FromOADate(axis.Minimum);
                        // The format depends on scale. An interval of a day or more shows
                        // day-month; a span over one day shows day-month and time on two lines,
                        // moved 2 px down; a span over 2 minutes shows hours:minutes; shorter
                        // spans add seconds. With a one-day span at 4 hours, the label 8 hours
                        // after a midnight start prints 08:00.
                        if (_axisX.Interval >= 1)
                        {
                            text = string.Format("{0:00}-{1:00}", dt.Day, dt.Month);
                        }
                        else if (totalTime.TotalDays > 1)
                        {
                            y = origin.Y + 2;
                            text = string.Format("{0:00}-{1:00}\n{2:00}:{3:00}", dt.Day, dt.Month, dt.Hour, dt.Minute);
                        }
                        else if (totalTime.TotalMinutes > 2)
                        {
                            text = string.Format("{0:00}:{1:00}", dt.Hour, dt.Minute);
                        }
                        else
                        {
                            text = string.Format("{0:00}:{1:00}:{2:00}", dt.Hour, dt.Minute, dt.Second);
                        }
                        ReportingHelpers.AddText(g, new PointF((float)x, y), text, font, color, StringAlignment.Center, ReportingHelpers.Rotation.Rot0);
                    }
                    // The next label is drawn only if its centre lies beyond this label's centre
                    // plus this label's full width.
                    lastTextEndX = x + ReportingHelpers.TextWidth(g, text, font);
                }
                val = val + axis.Interval;

            }
        }

        private void AddYaxisTitle(Graphics g, Font font, Color color, Point origin, int height, Axis axis)
        {
            ReportingHelpers.AddText(g, origin, axis.Title, font, color, StringAlignment.Center, ReportingHelpers.Rotation.Rot270);
        }

    }
}
