/*
 * Renders measurement values as a pie chart of three bands on the inherited chart image. Values
 * below the lower limit, between the limits, and at or above the upper limit become green, amber
 * and red slices. Each slice is a share of an expected count rather than of the values present,
 * and any shortfall shows as a gray slice. Slices wider than 15 degrees carry a rounded percentage
 * label at their middle angle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using static ElreTec.Model.Library;

namespace ElreTec.Controller.Reporting
{
    public class PieChart : ChartBase
    {
        private float _lower;
        private float _upper;

        public PieChart(int width, int height, float lower, float upper) : base(width, height)
        {
            this._lower = lower;
            this._upper = upper;
        }


        /// <summary>
        /// Fills the whole image with an elliptical gradient: dark gray at the middle, fading to
        /// white at the border.
        /// </summary>
        private System.Drawing.Drawing2D.PathGradientBrush CreateRadialBrush(Rectangle rect)
        {
            System.Drawing.Drawing2D.GraphicsPath path = new GraphicsPath();
            path.AddPie( rect, 0f, 360f);

            // use a PathGradientBrush to create a radial gradient
            PathGradientBrush pthGrBrush = new PathGradientBrush( path);

            // set the color at the center of the path to dark gray
            pthGrBrush.CenterPoint = new PointF(rect.Width / 2f, rect.Height / 2f);
            pthGrBrush.CenterColor = Color.DarkGray;

            // set the color along the entire boundary of the path to white
            Color[] colors = { Color.White };
            pthGrBrush.SurroundColors = colors;

            // need this section to eliminate occasional outlines
            pthGrBrush.FocusScales = new PointF(0, 0);

            return pthGrBrush;
        }

        public override Image Generate(string name, MeasurementCollection m, int expectedCount)
        {
            // Bands are half-open: a value equal to _lower counts as amber and one equal to _upper
            // counts as red.
            List<double> below = m.Yvalues.Where(x => x < _lower).ToList();
            List<double> middle = m.Yvalues.Where(x => x >= _lower && x < _upper).ToList();
            List<double> high = m.Yvalues.Where(x => x >= _upper).ToList();

            // Dividing by expectedCount rather than the number of values lets missing readings
            // show up: with expectedCount 10 and 3, 2 and 1 values in the bands, the fractions are
            // 0.3, 0.2 and 0.1, leaving 0.4 missed.
            float low = (float)below.Count / (float)expectedCount;
            float midFraction = (float)middle.Count / (float)expectedCount;
            float highFraction = (float)high.Count / (float)expectedCount;
            // Goes negative when there are more values than expected; the gray slice and its label
            // are then skipped.
            float missed = 1 - highFraction - midFraction - low;


            _image.MakeTransparent( Color.White);
            Graphics g = Graphics.FromImage(_image);

            g.SmoothingMode = SmoothingMode.HighQuality;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;


            Brush background = new SolidBrush(Color.FromArgb(255, 255, 255, 255));
            Brush green = new SolidBrush(Color.FromArgb(114, 172, 72));
            Brush amber = new SolidBrush(Color.FromArgb(254, 217, 102));
            Brush red = new SolidBrush(Color.FromArgb(182, 5, 5));
            Brush gray = new SolidBrush(Color.FromArgb(186, 221, 225));

            float border = 0.15f;
            // A 15% inset on every side leaves a pie 70% of the image size, so a 200-wide image
            // gives x 30 and width 140.
            Rectangle pieRect = new Rectangle((int)(_width * border), (int)(_height * border), (int)(_width * (1 - 2 * border)), (int)(_height * (1 - 2 * border)));
            Rectangle backgrRect = new Rectangle(0, 0, _width, _height);
            g.FillRectangle(background, backgrRect);
            g.FillPie(this.CreateRadialBrush(backgrRect), backgrRect, 0, 360);


            float lowAngle = 360 * low;
            float midAngle = 360 * midFraction;
            float highAngle = 360 * highFraction;
            float missedAngle = 360 * missed;

            // GDI+ measures angles clockwise from the 3 o'clock direction, and each slice starts
            // where the previous one ended. In the example above, the slices span 0 to 108, 108 to
            // 180, 180 to 216 and 216 to 360 degrees.
            g.FillPie(green, pieRect, 0, lowAngle);
            g.FillPie(amber, pieRect, lowAngle, midAngle);
            g.FillPie(red, pieRect, lowAngle + midAngle, highAngle);

            if (missed > 0) g.FillPie(gray, pieRect, lowAngle + midAngle + highAngle, missedAngle);

            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            if (name != "") ReportingHelpers.AddText(g, new PointF(backgrRect.Width / 2, 10), name, new Font("Arial", ReportingHelpers.FontWorldSize(9)), Color.Black, StringAlignment.Center, ReportingHelpers.Rotation.Rot0);


            // {0:0} rounds to whole percent, so the labels need not add up to exactly 100.
            AddPieText(g, String.Format("{0:0}%", low * 100), pieRect, 0, lowAngle);
            AddPieText(g, String.Format("{0:0}%", midFraction * 100), pieRect, lowAngle, midAngle);
            AddPieText(g, String.Format("{0:0}%", highFraction * 100), pieRect, lowAngle + midAngle, highAngle);
            AddPieText(g, String.Format("{0:0}%", missed * 100), pieRect, lowAngle + midAngle + highAngle, missedAngle);

            background.Dispose(); green.Dispose(); amber.Dispose(); red.Dispose(); gray.Dispose();

            return _image;
        }



        private void AddPieText( Graphics g, string text, Rectangle rect, float startAngle, float angleSweep )
        {
            // A quarter of the width is half the radius, which puts labels midway between the
            // centre and the rim.
            int midRadius = rect.Width / 2 / 2;
            // Slices of 15 degrees or less, about 4% or less, are too narrow to hold a label.
            // Negative sweeps are skipped as well.
            if (angleSweep > 15f)
            {
                var p = CoordinateFromAngle(startAngle + angleSweep / 2f, midRadius);
                // CoordinateFromAngle works around the origin, so the offset moves the point to
                // the pie's centre.
                p.X += rect.X + rect.Width / 2;
                p.Y += rect.Y + rect.Height / 2;
                ReportingHelpers.AddText(g, p, text, new Font("Arial", ReportingHelpers.FontWorldSize(8)), Color.White, StringAlignment.Center, ReportingHelpers.Rotation.Rot0);

            }
        }
        /// <summary>
        /// Converts degrees to radians. With y growing downward, rising angles turn clockwise, the
        /// same way FillPie draws its slices.
        /// </summary>
        private PointF CoordinateFromAngle(float angle, float radius)
        {
            return new PointF()
            {
                X = (float)Math.Cos( (angle) * Math.PI / 180) * radius,
                Y = (float)Math.Sin( (angle ) * Math.PI / 180) * radius
            };
        }
    }
}
