/*
 * Maps a measurement collection onto a white bitmap the size of the plot area and joins its points
 * with lines or fills them as a polygon. X values are scaled linearly from the start and end
 * dates' OLE Automation values across the width. Y values are scaled from 0–140 up the height,
 * with 0 at the bottom. Callers in LineChart build one instance per series and make the white
 * background transparent before compositing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;

using ElreTec.Model;
using static ElreTec.Model.Library;

namespace ElreTec.Controller.Reporting
{
    public class LineSeries : ChartBase
    {
        /// <summary>
        /// Top of the value scale; it matches the 0–140 range LineChart gives its Grid, so lines
        /// line up with the grid labels.
        /// </summary>
        private const double _maxY = 140;
        /// <summary>
        /// Set only by the five-argument constructor and returned unchanged by ColorIndex.
        /// </summary>
        private int _colorIndex;

        public LineSeries(int width, int height)
            : base(width, height)
        { }

        public LineSeries(int width, int height, DateTime start, DateTime end, int colorIndex)
            : base(width, height)
        {
            _startTime = start;
            _endTime = end;
            _colorIndex = colorIndex;
        }

        public int ColorIndex { get { return _colorIndex; } }

        /// <summary>
        /// Fills the bitmap white, converts every (X, Y) pair to pixels and draws them as one
        /// polyline whose colour comes from the series name.
        /// </summary>
        public override Image Generate(string name, MeasurementCollection m, int expectedCount)
        {
            _image.MakeTransparent(System.Drawing.Color.White);
            Graphics gfx = Graphics.FromImage(_image);
            gfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // Painting the whole area white clears any earlier drawing and gives callers a
            // background they can make transparent.
            using (Brush b = new SolidBrush(Color.White))
            {
                gfx.FillRectangle(b, 0, 0, _width, _height);
            }

            List<Point> lnpnts = new List<Point>();
            Tuple<double, double> Xcoefficients = GetXcoefficients();
            Tuple<double, double> Ycoefficients = GetYcoefficients();

            // Xvalues and Yvalues are read in parallel; Yvalues must be at least as long as
            // Xvalues.
            for (int i = 0; i < m.Xvalues.Length; ++i)
            {
                double realX = Xcoefficients.Item1 * m.Xvalues[i] + Xcoefficients.Item2;
                double realY = Ycoefficients.Item1 * m.Yvalues[i] + Ycoefficients.Item2;
                // The int casts truncate toward zero, so sub-pixel positions snap down or toward
                // the origin.
                lnpnts.Add(new Point((int)realX, (int)realY));
            }

            // DrawLines needs two or more points; with zero or one the image is returned blank.
            if (lnpnts.Count > 1)
            {
                using(Pen p = new Pen(BaseColors.GetColor(name)))
                {
                    gfx.DrawLines(p, lnpnts.ToArray());
                }
            }

            return _image;
        }

        /// <summary>
        /// Same mapping as the other overload, but the caller chooses pen colour and width. A fill
        /// other than Color.Empty paints the area enclosed by the points instead of a line.
        /// </summary>
        public Image Generate(string name,  MeasurementCollection m, int expectedCount,
            Color color, float width, Color fill)
        {
            _image.MakeTransparent(System.Drawing.Color.White);
            Graphics gfx = Graphics.FromImage(_image);
            gfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            using (Brush b = new SolidBrush(Color.White))
            {
                gfx.FillRectangle(b, 0, 0, _width, _height);
            }

            List<Point> lnpnts = new List<Point>();
            Tuple<double, double> Xcoefficients = GetXcoefficients();
            Tuple<double, double> Ycoefficients = GetYcoefficients();

            for (int i = 0; i < m.Xvalues.Length; ++i)
            {
                double realX = Xcoefficients.Item1 * m.Xvalues[i] + Xcoefficients.Item2;
                double realY = Ycoefficients.Item1 * m.Yvalues[i] + Ycoefficients.Item2;
                lnpnts.Add(new Point((int)realX, (int)realY));
            }

            if (lnpnts.Count > 1)
            {
                using(Pen p = new Pen(color))
                {
                    p.Width = width;
                    if (fill == Color.Empty)
                        gfx.DrawLines(p, lnpnts.ToArray());
                    else
                    {
                        SolidBrush br = new SolidBrush(fill);
                        // FillPolygon closes the shape from the last point back to the first, and
                        // no outline is drawn in this branch.
                        gfx.FillPolygon(br, lnpnts.ToArray());
                    }
                }
            }
            return _image;
        }


        /// <summary>
        /// Returns slope and offset so start maps to 0 and end to _width. For example, with a width
        /// of 600 and a one-day span, the slope is 600 and noon on the start day maps to 300. Start
        /// and end must differ, as their difference is the divisor.
        /// </summary>
        private Tuple<double, double> GetXcoefficients()
        {
            double m = _width / (_endTime.ToOADate() - _startTime.ToOADate());
            double b = 0 - m * _startTime.ToOADate();
            return new Tuple<double, double>(m, b);
        }

        /// <summary>
        /// The negative slope flips the axis so that 0 maps to _height (bottom) and 140 maps to 0
        /// (top). With a height of 370, a value of 70 lands at 185; values above 140 fall above the
        /// image.
        /// </summary>
        private Tuple<double, double> GetYcoefficients()
        {
            double m = _height / -_maxY;
            double b = _height - m * 0;
            return new Tuple<double, double>(m, b);
        }

    }
}
