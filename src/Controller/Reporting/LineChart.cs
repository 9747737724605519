/*
 * Draws line-chart bitmaps of sound-level measurements over a time range: a Grid is painted first,
 * and each series is then drawn by a LineSeries into its own bitmap the size of the plot area.
 * That bitmap has white made transparent and is laid onto the chart at the plot rectangle's
 * corner. Every method draws into or replaces the shared _image and returns it, so a Create call
 * must come before OverlayData or UnderlayData for those layers to land on a grid. All methods
 * compute the same plot rectangle, which keeps the layers aligned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using static ElreTec.Model.Library;
using static ElreTec.Model.Common;

namespace ElreTec.Controller.Reporting
{
    public class LineChart
    {
        private Bitmap _image;
        /// <summary>
        /// Passed unchanged as the last two Grid arguments in both Create methods; the series
        /// scaling in LineSeries does not use them.
        /// </summary>
        private float _lower;
        private float _upper;

        /// <summary>
        /// A line chart encapsulates a grid and line series graphs to create a line graph.
        /// </summary>
        public LineChart(int width, int height, float lower, float upper)
        {
            _image = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            // Sets only the resolution metadata to 600 dpi; the pixel width and height stay as
            // given.
            _image.SetResolution(600, 600);
            _image.MakeTransparent(Color.White);

            _lower = lower;
            _upper = upper;
        }

        /// <summary>
        /// Draws a grid sized to leave room for a legend, then one line per entry in measurements.
        /// Each line is labelled by its measuring point name, or by the entry's Name when that is
        /// empty. The legend is pasted to the right of the plot.
        /// </summary>
        public Bitmap Create(List<KnownLibraryDevice> devices, List<DeviceMeasurements> measurements, Measurement type, DateTime start, DateTime end)
        {
            Graphics gfx = Graphics.FromImage(_image);
            gfx.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            ReportingHelpers.Clear(gfx, Color.White);
            // The legend is built first because its width is taken out of the space left for the
            // grid.
            Bitmap legends = ReportingHelpers.CreateLegends(devices);
            
            int margin = 10;
            // For example, a 1000-pixel-wide image with a 150-pixel legend leaves 1000 - 150 - 10
            // = 840 pixels for the axes and plot.
            int imageWidth = _image.Width - legends.Width - margin;
            int imageHeight = _image.Height;

            Grid grid = new Grid(start, end, 0, 140, "Time", "dB(SPL)", 0, 0, _lower, _upper);
            // Leaves 50 pixels on the left for the value axis and 10 on top; the height is reduced
            // by 30. With 840 x 400 this gives a plot at (50, 10) of 790 x 370, whose right edge
            // lands at 840.
            Rectangle gridRect = new Rectangle(50, 10, imageWidth - 50, imageHeight - 30);
            // The grid bitmap covers the whole image and is given gridRect so its plot area
            // matches where the series are drawn.
            gfx.DrawImage(grid.Create(_image.Width, _image.Height, gridRect), 0, 0);
            
            int colorIndex = 0;
            foreach (DeviceMeasurements m in measurements)
            {
                MeasurementCollection data = m.MeasurementsFromType(type);
                // truncate the measurement collection
                data.Truncate();

                LineSeries lineSeries = new LineSeries(
                    gridRect.Width, gridRect.Height,
                    start, end, colorIndex);

                // Carries the index forward so the next series is built with it.
                colorIndex = lineSeries.ColorIndex;

                // A null MeasPointName is not equal to "", so it takes this branch; the chosen
                // label also selects the line colour inside LineSeries.
                if (m.MeasPointName != "")
                {
                    Bitmap lnImage = new Bitmap(lineSeries.Generate(
                        m.MeasPointName, data, Helpers.ExpectedMeasurementsCount(start, end, type)));
                    // The series bitmap has a white background, so white is made transparent here
                    // or it would hide the grid.
                    lnImage.MakeTransparent(Color.White);
                    gfx.DrawImage(lnImage, gridRect.X, gridRect.Y);
                }
                else
                {
                    Bitmap lnImage = new Bitmap(lineSeries.Generate(
                        m.Name, data, Helpers.ExpectedMeasurementsCount(start, end, type)));
                    lnImage.MakeTransparent(Color.White);
                    gfx.DrawImage(lnImage, gridRect.X, gridRect.Y);
                }
            }

            // Places the legend so its bottom sits 2 pixels above the vertical middle; with a
            // height of 400 and a 100-pixel legend, y = 200 - 100 - 2 = 98.
            gfx.DrawImage(legends, imageWidth + margin, _image.Height / 2 - legends.Height - 2);
            // The same bitmap is returned on every call, so a later call overwrites what the
            // caller holds.
            return _image;
        }

        /// <summary>
        /// Draws a grid with a caller-chosen value-axis title and a single series, using the full
        /// image width since there is no legend.
        /// </summary>
        public Bitmap Create(string name, string yaxisTitle, MeasurementCollection m, DateTime start, DateTime end, ref int colorIndex)
        {
            Graphics gfx = Graphics.FromImage(_image);
            ReportingHelpers.Clear(gfx, Color.White);
            
            int imageWidth = _image.Width;
            int imageHeight = _image.Height;

            Grid grid = new Grid(start, end, 0, 140, "Time", yaxisTitle, 0, 0, _lower, _upper);
            Rectangle gridRect = new Rectangle(50, 10, imageWidth - 50, imageHeight - 30);
            gfx.DrawImage(grid.Create(_image.Width, _image.Height, gridRect), 0, 0);

            LineSeries lineSeries = new LineSeries(
                    gridRect.Width, gridRect.Height,
                    start, end, colorIndex);

            Bitmap lnImage = new Bitmap(lineSeries.Generate(
                name, m, Helpers.ExpectedMeasurementsCount(start,end, m.Type)));

            // Hands the series' colour index back to the caller through the ref parameter.
            colorIndex = lineSeries.ColorIndex;
            lnImage.MakeTransparent(Color.White);
            gfx.DrawImage(lnImage, gridRect.X, gridRect.Y);
            
            return _image;
        }

        /// <summary>
        /// Adds one series on top of the current image without clearing it, using an explicit
        /// colour, pen width and optional fill; the plot rectangle matches Create's single-series
        /// layout.
        /// </summary>
        public Bitmap OverlayData(string name, MeasurementCollection m, DateTime start, DateTime end, Color color, float width, Color fill)
        {
            Graphics gfx = Graphics.FromImage(_image);
            
            int colorIndex = 0;
            int imageWidth = _image.Width;
            int imageHeight = _image.Height;
            Rectangle gridRect = new Rectangle(50, 10, imageWidth - 50, imageHeight - 30);
            LineSeries lineSeries = new LineSeries(
                    gridRect.Width, gridRect.Height,
                    start, end, colorIndex);

            Bitmap lnImage = new Bitmap(lineSeries.Generate(
                name, m, Helpers.ExpectedMeasurementsCount(start,end, m.Type), color, width, fill));

            colorIndex = lineSeries.ColorIndex;
            lnImage.MakeTransparent(Color.White);
            gfx.DrawImage(lnImage, gridRect.X, gridRect.Y);
            
            return _image;
        }

        /// <summary>
        /// Puts a series behind everything already drawn: the series is drawn into a fresh bitmap,
        /// and the current image is drawn over it.
        /// </summary>
        public Bitmap UnderlayData(string name, MeasurementCollection m, DateTime start, DateTime end, Color color, float width, Color fill)
        {
            // White is made transparent so the existing white background lets the new series show
            // through.
            _image.MakeTransparent(Color.White);
            Bitmap temp = new Bitmap(_image.Width, _image.Height);
            temp.MakeTransparent(Color.White);
            Graphics gfx = Graphics.FromImage(temp);
            ReportingHelpers.Clear(gfx, Color.White);
            
            int colorIndex = 0;
            int imageWidth = _image.Width;
            int imageHeight = _image.Height;
            Rectangle gridRect = new Rectangle(50, 10, imageWidth - 50, imageHeight - 30);
            LineSeries lineSeries = new LineSeries(
                    gridRect.Width, gridRect.Height,
                    start, end, colorIndex);

            Bitmap lnImage = new Bitmap(lineSeries.Generate(
                name, m, Helpers.ExpectedMeasurementsCount(start,end, m.Type), color, width, fill));

            colorIndex = lineSeries.ColorIndex;
            lnImage.MakeTransparent(Color.White);
            gfx.DrawImage(lnImage, gridRect.X, gridRect.Y);
            // The order matters: series first, old image second, so existing lines and grid stay
            // in front.
            gfx.DrawImage(_image, 0, 0);
            // Later calls work on this composite, not on the bitmap made in the constructor.
            _image = temp;
            return _image;
        }
    }
}
