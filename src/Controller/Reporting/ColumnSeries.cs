/*
 * Draws one device's measurements as solid columns on a bitmap the size of the chart area. Time
 * maps linearly onto the width between the left and right insets, and values from 0 to 140 map
 * onto the height with 0 at the bottom. Every column of a series is shifted by the same offset,
 * taken from its index, so several series layered on top of each other stand side by side within
 * each time slot.
 */
using System;
using static ElreTec.Model.Library;
using System.Drawing;
using static ElreTec.Model.Common;
using ElreTec.Model;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace ElreTec.Controller.Reporting
{
    public class ColumnSeries:ChartBase
    {
        private int _totalSeries;
        private int _indexInSeriesCollection;
        /// <summary>
        /// Gap in pixels between neighbouring columns and at the left edge of each group.
        /// </summary>
        private const double _spacing = 1;
        private const double _maxY = 140;
        private int _leftPadding;
        private int _rightPadding;
        private bool _showValue;

        public ColumnSeries(int width, int height, int totalSeries, int indexInSeriesCollection, DateTime start, DateTime end, int leftPadding = 0, int rightPadding = 0, bool showValue = false)
            : base(width, height)
        {
            _totalSeries = totalSeries;
            _indexInSeriesCollection = indexInSeriesCollection;
            _leftPadding = leftPadding;
            _rightPadding = rightPadding;
            _startTime = start;
            _endTime = end;
            _showValue = showValue;
        }

        public override Image Generate(string name, MeasurementCollection m, int expectedCount)
        {
            _image.MakeTransparent(Color.White);
            Graphics g = Graphics.FromImage(_image);
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            // White background, which the caller turns transparent before layering series.
            using (Brush b = new SolidBrush(Color.White))
            {
                g.FillRectangle(b, 0, 0, _width, _height);
            }

            Tuple<double, double> coefX = GetXcoefficients();
            Tuple<double, double> coefY = GetYcoefficients();
            double[] xvalues = new double[0];
            double[] yvalues = new double[0];
            // Hourly data is passed through Helpers.SelectHoursOnly; other types use the
            // collection's arrays directly.
            if (m.Type == Measurement.leq60min)
            {
                Helpers.SelectHoursOnly(m.Xvalues, m.Yvalues, ref xvalues, ref yvalues);
            }
            else
            {
                xvalues = m.Xvalues;
                yvalues = m.Yvalues;
            }

            Font font = new Font("Arial", ReportingHelpers.FontWorldSize(8), GraphicsUnit.World);


            Tuple<double, double> offset = OffsetFromCenterPointAndWidth(_indexInSeriesCollection, _totalSeries, _startTime, _endTime, m.Type);
            using (SolidBrush b = new SolidBrush(BaseColors.GetColor(name)))
            {
                for (int i = 0; i < xvalues.Length; i++)
                {
                    // Example: a 700 px inner width over one day gives 700 px per day, so a 12:00
                    // sample sits 350 px right of the left inset, before the column offset is
                    // added.
                    double x = _leftPadding + coefX.Item1 * xvalues[i] + coefX.Item2 + offset.Item1;
                    // y is the column top: with height 414, a value of 70 gives -414/140*70 + 414
                    // = 207, and the column fills from there down to the bottom.
                    double y = coefY.Item1 * yvalues[i] + coefY.Item2;

                    g.FillRectangle(b, (float)x, (float)y, (float)offset.Item2, (float)(_height - y));
                    if (_showValue)
                    {
                        ReportingHelpers.AddText(g, new PointF((float)(x + offset.Item2/2), (float)(y + (_height - y) / 2)), string.Format("{0:0.0}", yvalues[i]), font, Color.Black, StringAlignment.Center, ReportingHelpers.Rotation.Rot0);
                    }
                }
            }
            return _image;
        }

        /// <summary>
        /// The slot width per expected sample, minus one gap before each column and one after the
        /// last, is shared between series. For example, 720 px and 24 samples give 30 px slots, and
        /// 3 series get (30 - 4) / 3 = 8.67 px each. The result is never below 1 px.
        /// </summary>
        public static double GetColumnWidth(int chartWidth, int totalSeriesCount, DateTime start, DateTime end, Measurement type)
        {
            double expectedCountForChart = chartWidth / Helpers.ExpectedMeasurementsCount(start, end, type);
            double columnwidth = (expectedCountForChart - (totalSeriesCount + 1) * _spacing) / totalSeriesCount;
            if (columnwidth < 1)
            {
                columnwidth = 1;
            }
            return columnwidth;
        }
        private Tuple<double, double> OffsetFromCenterPointAndWidth(int index, int totalSeriesCount, DateTime start, DateTime end, Measurement type)
        {
            double expectedCountForChart = (_width - _leftPadding - _rightPadding) / Helpers.ExpectedMeasurementsCount(start, end, type);
            double columnwidth = GetColumnWidth(_width - _leftPadding - _rightPadding, totalSeriesCount, start, end, type);
            // The group starts half a slot left of the sample time, plus one gap. With 30 px slots
            // and 8.67 px columns, indices 0, 1 and 2 start at -14, -4.33 and 5.33, so the group
            // ends at +14, one gap short of the slot edge at +15.
            double x = -expectedCountForChart / 2 + _spacing + index * (columnwidth + _spacing);

            return new Tuple<double, double>(x, columnwidth);
        }
        private Tuple<double, double> GetXcoefficients()
        {
            // Start maps to 0 and end to the inner width; the caller adds the left inset.
            double a = (double)(_width - _leftPadding - _rightPadding) / (_endTime.ToOADate() - _startTime.ToOADate());
            double b = 0 - a * _startTime.ToOADate();
            return new Tuple<double, double>(a, b);
        }
        private Tuple<double, double> GetYcoefficients()
        {
            double a = (double)_height / (0 - _maxY);
            double b = _height - a * 0;
            return new Tuple<double, double>(a, b);

        }
    }
}
