/*
 * Builds column chart images for reports. Create paints a Grid background onto one shared bitmap,
 * then overlays one ColumnSeries image per device measurement set, then draws the frame and the
 * device legend. The static methods instead build a Chart with one labelled x position per device
 * and one coloured column per usable value. They fall back to the chart's no-valid-data image when
 * nothing is drawn or when any exception occurs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using static ElreTec.Model.Library;
using static ElreTec.Model.Common;
using System.Drawing.Imaging;
using ElreTec.Model;
using System.Windows.Forms.DataVisualization.Charting;
using System.Linq;
using ElreTec.Controller.Reporting;
using ElreTec.Properties;

namespace ElreTec.Controller.Reporting
{
    public class ColumnChart
    {
        /// <summary>
        /// Drawing surface reused by every call to Create, which returns this same object rather
        /// than a copy.
        /// </summary>
        private Bitmap _image;

        public ColumnChart(int width, int height)
        {
            _image = new Bitmap(width, height, PixelFormat.Format32bppRgb);
            _image.SetResolution(600, 600);
            _image.MakeTransparent(Color.White);
        }

        /// <summary>
        /// Number of whole sampling intervals between start and end, truncated by the int cast; for
        /// example, a 6-hour span with a 60-minute interval gives 6.
        /// </summary>
        private int GetExpectedSamples(DateTime start, DateTime end, Measurement type)
        {
            TimeSpan interval = Helpers.TimeSpanFromMeasurement(type);
            return (int)((end - start).TotalMinutes / interval.TotalMinutes);
        }
        public Bitmap Create(List<KnownLibraryDevice> devices, List<DeviceMeasurements> measurements, Measurement type, DateTime start, DateTime end, bool showValues = false)
        {
            Graphics g = Graphics.FromImage(_image);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            ReportingHelpers.Clear(g, Color.White);
            Bitmap legendImg = ReportingHelpers.CreateLegends(devices);

            int padding = 10;
            // The legend's width plus padding is reserved on the right and the chart area takes
            // the rest; for example, a 1000 px image with a 150 px legend leaves 840 px.
            int chartareaWidth = _image.Width - legendImg.Width - padding;
            int chartareaHeight = _image.Height;

            // 50 px on the left holds the y labels and title, 10 px sits on top, and the 50 px cut
            // from the height holds the x labels and title below the frame; with the example above
            // this gives (50, 10, 790, height - 50).
            Rectangle chartarea = new Rectangle(50, 10, chartareaWidth - 50, chartareaHeight - 50);

            // Inset of half a column group (all devices side by side) on each side, so the groups
            // around the first and last time slot stay inside the frame. The same value goes to
            // Grid and to every ColumnSeries, so grid lines and columns share one x scale.
            int leftPadding = (int)(ColumnSeries.GetColumnWidth(chartarea.Width, devices.Count, start, end, type) * devices.Count / 2);
            int rightPadding = leftPadding;

            // The 0 to 140 y range must stay equal to ColumnSeries._maxY, which scales column
            // heights on its own.
            Grid grid = new Grid(start, end, 0, 140, "Time", "dB(SPL)", leftPadding, rightPadding);

            // Daily and hourly data override Grid's automatic interval, so vertical lines fall on
            // every day or every hour.
            if (type == Measurement.leq24h)
            {
                grid.ForceXaxisInterval(new TimeSpan(1, 0, 0, 0));
            }
            else if (type == Measurement.leq60min)
            {
                grid.ForceXaxisInterval(new TimeSpan(1, 0, 0));
            }

            // Daily data over less than a full day draws no grid and no columns, only the empty
            // frame and the legend.
            if (!(type == Measurement.leq24h && (end - start) <= new TimeSpan(23, 59, 59)))
            {
                g.DrawImage(grid.Create(_image.Width, _image.Height, chartarea), 0, 0);
                foreach (DeviceMeasurements dev in measurements)
                {
                    MeasurementCollection m = dev.MeasurementsFromType(type);
                    m.Truncate();
                    // The series index is the device's position in devices, matched by name, so
                    // each device keeps its slot in every group; First throws
                    // InvalidOperationException when no device has that name.
                    ColumnSeries series = new ColumnSeries(chartarea.Width, chartarea.Height, devices.Count, devices.IndexOf(devices.First(x => x.Name == dev.Name)), start, end, leftPadding, rightPadding, showValues);
                    var seriesImg = series.Generate(dev.Name, m, Helpers.ExpectedMeasurementsCount(start, end, type));
                    // The series image is copied, the original is disposed, and its white fill is
                    // made transparent so the grid and earlier series show through around the
                    // columns.
                    Bitmap bmp = new Bitmap(seriesImg);
                    seriesImg.Dispose();
                    bmp.MakeTransparent(Color.White);

                    // Series bitmaps are sized to the chart area, so they are drawn at its
                    // top-left corner.
                    g.DrawImage(bmp, chartarea.X, chartarea.Y);
                    bmp.Dispose();
                }
            }
            g.DrawRectangle(Pens.Gray, chartarea);

            // The legend sits right of the chart area, with its bottom edge 2 px above the
            // vertical middle of the image.
            g.DrawImage(legendImg, chartareaWidth + padding, _image.Height / 2 - legendImg.Height-2);
            return _image;
        }


        /// <summary>
        /// One column per device holding the total LAeq of its measurements loaded between start
        /// and end. Columns are green below limit1, yellow from limit1 and red from limit2; for
        /// example, with limits 55 and 65 an average of 60 is yellow and exactly 65 is red.
        /// </summary>
        public static Image CreateAverageChart(Size size, string title, string yTitle, string xTitle, float limit1, float limit2, List<KnownLibraryDevice> devices, List<DeviceMeasurements> measurements, Measurement baseType, DateTime start, DateTime end)
        {
            Chart chart = new Chart();
            try
            {
                chart.AxisX.AxisType = Chart.Axis.AxisTypes.Xtext;
                chart.AxisX.Title = xTitle;
                chart.AxisY.Title = yTitle;
                chart.AxisX.Maximum = measurements.Count + 1; // add some space to the right of the graph
                // Devices get x positions 1, 2, 3 in list order; the second loop counts the same
                // way, so each column lands above its own label.
                int i = 1;
                foreach (var dev in devices)
                {
                    chart.AddXvalueText(i, dev.Name);
                    i++;
                }
                chart.CreateChart(size.Width, size.Height, padding: 10, title: title,background:Resources._1000x464_graf_back);
                i = 1;
                bool hasValue = false;
                foreach (var dev in devices)
                {
                    MeasurementCollection m = MeasurementsLoader.GetMeasurements(measurements, dev, baseType, start, end);
                    Gradients.Gradient g = Gradients.GradientFromName("Green");

                    LEQ leq = new LEQ();
                    double avgLeq = leq.TotalLAeq(m.Yvalues.ToList());
                    if (avgLeq >= limit2)
                    {
                        g = Gradients.GradientFromName("Red");
                    }
                    else if (avgLeq >= limit1)
                    {
                        g = Gradients.GradientFromName("Yellow");
                    }
                    // Values of 10 or below draw no column but still use up their position, which
                    // leaves an empty labelled slot.
                    if (avgLeq > 10)
                    {
                        chart.AddColumn(i, avgLeq, dev.Name, g, true);
                        hasValue = true;
                    }
                    i++;
                }
                // When no column was drawn at all, the chart shows the no-valid-data image instead
                // of empty axes.
                if (!hasValue)
                {
                    chart.SetNoValidDataImage();
                }
                
            }
            catch
            {
                // Any exception while loading, averaging or drawing ends in the no-valid-data
                // image instead of reaching the caller.
                chart.SetNoValidDataImage();
            }
            return chart.ChartImage;

        }

        /// <summary>
        /// Works like CreateAverageChart but takes one precomputed value per device and colours it
        /// in five bands by inclusive upper limits.
        /// </summary>
        public static Image CreateDeviceColumnChart(Size size, string title, string yTitle, string xTitle, Dictionary<KnownLibraryDevice, double> devicesMeasurements)
        {
            Chart chart = new Chart();
            // Band limits are inclusive: 58 or below is LdenGreen, up to 63 LdenYellow, up to 68
            // LdenOrange, up to 73 LdenRed and anything higher LdenPurple, so 63.0 is yellow and
            // 63.1 is orange.
            double greenMax = 58;
            double yellowMax = 63;
            double orangeMax = 68;
            double redMax = 73;
            try
            {
                chart.AxisX.AxisType = Chart.Axis.AxisTypes.Xtext;
                chart.AxisX.Title = xTitle;
                chart.AxisY.Title = yTitle;
                chart.AxisX.Maximum = devicesMeasurements.Count + 1; // add some space to the right of the graph
                int i = 1;
                // Label positions follow the dictionary's enumeration order; the column loop
                // enumerates the same unchanged dictionary, so positions match.
                foreach (var pair in devicesMeasurements)
                {
                    chart.AddXvalueText(i, pair.Key.Name);
                    i++;
                }
                chart.CreateChart(size.Width, size.Height, padding: 10, title: title, background: Resources._1000x464_graf_back);
                i = 1;
                bool hasValue = false;
                foreach (var pair in devicesMeasurements)
                {
                    // The Green start value is always replaced, because the chain below ends in an
                    // unconditional else.
                    Gradients.Gradient g = Gradients.GradientFromName("Green");

                    double value = pair.Value;
                    if (value <= greenMax)
                    {
                        g = Gradients.GradientFromName("LdenGreen");
                    }
                    else if (value <= yellowMax)
                    {
                        g = Gradients.GradientFromName("LdenYellow");
                    }
                    else if (value <= orangeMax)
                    {
                        g = Gradients.GradientFromName("LdenOrange");
                    }
                    else if (value <= redMax)
                    {
                        g = Gradients.GradientFromName("LdenRed");
                    }
                    else
                    {
                        g = Gradients.GradientFromName("LdenPurple");
                    }

                    if (value > 10)
                    {
                        chart.AddColumn(i, value, pair.Key.Name, g, true);
                        hasValue = true;
                    }
                    i++;
                }
                if (!hasValue)
                {
                    chart.SetNoValidDataImage();
                }

            }
            catch
            {
                chart.SetNoValidDataImage();
            }
            return chart.ChartImage;

        }

        /// <summary>
        /// Same as the device-keyed overload, but labels come straight from the string keys and the
        /// Lden band legend is added only when at least one column was drawn.
        /// </summary>
        public static Image CreateDeviceColumnChart(Size size, string title, string yTitle, string xTitle, Dictionary<string, double> devicesMeasurements)
        {
            Chart chart = new Chart();

            double greenMax = 58;
            double yellowMax = 63;
            double orangeMax = 68;
            double redMax = 73;
            try
            {
                chart.AxisX.AxisType = Chart.Axis.AxisTypes.Xtext;
                chart.AxisX.Title = xTitle;
                chart.AxisY.Title = yTitle;
                chart.AxisX.Maximum = devicesMeasurements.Count + 1; // add some space to the right of the graph
                int i = 1;
                foreach (var pair in devicesMeasurements)
                {
                    chart.AddXvalueText(i, pair.Key);
                    i++;
                }
                chart.CreateChart(size.Width, size.Height, padding: 10, title: title, background: Resources._1000x464_graf_back);
                i = 1;
                bool hasValue = false;
                foreach (var pair in devicesMeasurements)
                {
                    Gradients.Gradient g = Gradients.GradientFromName("Green");

                    double value = pair.Value;
                    if (value <= greenMax)
                    {
                        g = Gradients.GradientFromName("LdenGreen");
                    }
                    else if (value <= yellowMax)
                    {
                        g = Gradients.GradientFromName("LdenYellow");
                    }
                    else if (value <= orangeMax)
                    {
                        g = Gradients.GradientFromName("LdenOrange");
                    }
                    else if (value <= redMax)
                    {
                        g = Gradients.GradientFromName("LdenRed");
                    }
                    else
                    {
                        g = Gradients.GradientFromName("LdenPurple");
                    }

                    if (value > 10)
                    {
                        chart.AddColumn(i, value, pair.Key, g, true);
                        hasValue = true;
                    }
                    i++;
                }
                if (!hasValue)
                {
                    chart.SetNoValidDataImage();
                }
                else
                {
                    chart.AddLdenLegend(500, 20);
                }

            }
            catch
            {
                chart.SetNoValidDataImage();
            }
            return chart.ChartImage;

        }
    }
}
