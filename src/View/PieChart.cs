/*
 * Shows a pie chart that splits time into three noise bands: below the lower limit, between the
 * limits, and above the upper limit. The chart draws from two sources. Live percentages arrive
 * through NewDistributionCalculation and are stored. Per-device, per-day point sets are kept in
 * _measurements and pooled into one recalculation with NoiseCalculator whenever they or the limits
 * change. MeasurementListChanged prefers the pooled points, falls back to the stored live figures,
 * and otherwise shows a single placeholder slice. A percentage of -1 means "no data", and the
 * chart can also be exported as an image or a CSV file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ElreTec.Controller;
using ElreTec.Model;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;
using System.IO;
using System.Collections.ObjectModel;
using static ElreTec.Model.Library;
using static ElreTec.Model.Common;

namespace ElreTec.View
{
    public partial class PieChart : UserControl
    {
        /// <summary>
        /// Points for one device on one calendar day. AddMeasurementOneDay keeps a single entry per
        /// device and date by replacing Measurements when a match already exists.
        /// </summary>
        class MeasurementsOneDay
        {
            public string DeviceName { get; set; }
            public DateTime Date { get; set; }
            public Collection<DataPoint> Measurements { get; set; }

        }

        /// <summary>
        /// Has the same signature as NewDistributionCalculation so that method can marshal itself
        /// to the UI thread through Invoke.
        /// </summary>
        public delegate void OnNewDistributionCalculation(DateTime start, DateTime end, float lowerPercentage, float middlePercentage, float upperPercentage);

        /// <summary>
        /// Band limits in dB, passed to GetPercentage and shown in the band labels. They start at
        /// 50 and 60 until a limit change arrives.
        /// </summary>
        float _lower = 50;
        float _upper = 60;
        /// <summary>
        /// -1 marks "no live distribution". UpdatePieChart shows the no-data view when either share
        /// is -1.
        /// </summary>
        float _liveMiddlePercentage = -1;
        float _liveUpperPercentage = -1;
        /// <summary>
        /// MeasurementListChanged falls back to the live figures only when both bounds are later
        /// than DateTime.MinValue.
        /// </summary>
        DateTime _liveFrom;
        DateTime _liveTo;
        Measurement _measurement = Measurement.laeq1s;

        /// <summary>
        /// Daily point sets. Whenever any of them holds points, they override the live figures.
        /// </summary>
        List<MeasurementsOneDay> _measurements = new List<MeasurementsOneDay>();

        public PieChart()
        {
            InitializeComponent();
            // Only the yellow and red thresholds drive this chart, so the green handle is hidden.
            limitSlider1.ShowGreenButon(false);

            limitSlider1.OnLimitChange += limitSlider1_OnLimitChange;
            this.chart1.Series[0]["PieLabelStyle"] = "Disabled";

            // Passing MinValue and -1 makes the first visible state the "No valid data"
            // placeholder.
            NewDistributionCalculation(DateTime.MinValue, DateTime.MinValue, -1, -1, -1);
        }


        /// <summary>
        /// The help label is shown and hidden together with the slider so it never describes an
        /// absent control.
        /// </summary>
        public bool SliderVisible
        {
            get
            {
                return limitSlider1.Visible;
            }
            set
            {
                limitSlider1.Visible = value;
                lblSliderHelp.Visible = value;
            }
        }

        /// <summary>
        /// The green value is ignored, and yellow and red become the lower and upper limits before
        /// the pooled daily points are recalculated.
        /// </summary>
        private void limitSlider1_OnLimitChange(float green, float yellow, float red)
        {
            _lower = yellow;
            _upper = red;

            MeasurementListChanged();
        }

        /// <summary>
        /// Only stores the limits and relabels; nothing is recalculated until the next data change.
        /// {0:0} rounds to whole dB, so a limit of 55.6 is shown as "56".
        /// </summary>
        public void LimitChange(float lower, float upper)
        {
            _lower = lower;
            _upper = upper;

            this.lblGreenLabel.Text = string.Format("LAeq 0-{0:0} dB:", lower);
            this.lblYellowLabel.Text = string.Format("LAeq {0:0}-{1:0} dB:", lower, upper);
            this.lblRedLabel.Text = string.Format("LAeq {0:0}-120 dB:", upper);
        }

        /// <summary>
        /// Same as the two-limit overload, but also switches the measurement type whose description
        /// prefixes each label.
        /// </summary>
        public void LimitChange(Measurement m, float lower, float upper)
        {
            string measDesc = m.TypeDescription();
            _measurement = m;
            _lower = lower;
            _upper = upper;

            this.lblGreenLabel.Text = string.Format(measDesc+ " 0-{0:0} dB:", lower);
            this.lblYellowLabel.Text = string.Format(measDesc+ " {0:0}-{1:0} dB:", lower, upper);
            this.lblRedLabel.Text = string.Format(measDesc+ " {0:0}-120 dB:", upper);

        }

        /// <summary>
        /// Changes only the type and labels. The current slices stay until the next redraw.
        /// </summary>
        public void MeasurementChange(Measurement m)
        {
            string measDesc = m.TypeDescription();
            _measurement = m;

            this.lblGreenLabel.Text = string.Format(measDesc+ " 0-{0:0} dB:", _lower);
            this.lblYellowLabel.Text = string.Format(measDesc+ " {0:0}-{1:0} dB:", _lower, _upper);
            this.lblRedLabel.Text = string.Format(measDesc+ " {0:0}-120 dB:", _upper);
        }

        /// <summary>
        /// Callable from any thread. Off the UI thread it re-enters itself synchronously through
        /// Invoke and returns. lowerPercentage is not stored because UpdatePieChart derives the
        /// green share as 100 minus the other two.
        /// </summary>
        public void NewDistributionCalculation(DateTime start, DateTime end, float lowerPercentage, float middlePercentage, float upperPercentage)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new OnNewDistributionCalculation(NewDistributionCalculation), new object[] { start, end, lowerPercentage, middlePercentage, upperPercentage });
                return;
            }
            try
            {
                _liveFrom = start;
                _liveTo = end;
                _liveMiddlePercentage = middlePercentage;
                _liveUpperPercentage = upperPercentage;
                UpdatePieChart(_liveFrom, _liveTo, _liveMiddlePercentage, _liveUpperPercentage);
            }
            catch
            {
                // Any failure while drawing falls back to the no-data view through the -1 shares.
                UpdatePieChart(DateTime.Now, DateTime.Now, -1, -1);
            }
        }

        /// <summary>
        /// Computes and draws shares straight from one series without storing anything, so the next
        /// MeasurementListChanged replaces this view. An empty series throws on Points[0] and ends
        /// in the no-data view.
        /// </summary>
        public void NewMeasurementsSource(Series s, Measurement m)
        {
            try
            {
                NoiseCalculator calc = new NoiseCalculator();
                float[] percents = calc.GetPercentage(s.Points, _lower, _upper);

                DateTime start = DateTime.FromOADate(s.Points[0].XValue);
                DateTime end = DateTime.FromOADate(s.Points[s.Points.Count - 1].XValue);

                UpdatePieChart(start, end, percents[1], percents[2]);
            }
            catch
            {
                UpdatePieChart(DateTime.Now, DateTime.Now, -1, -1);
            }
        }

        public void AddMeasurementOneDay(string device, Measurement meas, DateTime date, Collection<DataPoint> points)
        {
            try
            {
                // The match ignores time of day: a date of 14:00 replaces an entry stored at 09:00
                // on the same day for that device.
                if (_measurements.Exists(x => x.DeviceName == device && date.Date == x.Date.Date))
                {
                    MeasurementsOneDay val = _measurements.First(x => x.DeviceName == device && date.Date == x.Date.Date);
                    val.Measurements = points;
                }
                else
                {
                    _measurements.Add(new MeasurementsOneDay() { DeviceName = device, Date = date, Measurements = points }); ;
                }

                // The latest caller's measurement type is applied to the labels of the whole
                // pooled chart.
                _measurement = meas;

                MeasurementListChanged();
            }
            catch
            {
                UpdatePieChart(DateTime.Now, DateTime.Now, -1, -1);
            }
        }

        public void AddMeasurementOneDay(DeviceMeasurements d)
        {
            
        }

        /// <summary>
        /// Removes every entry for the device on that calendar day. The chart is recalculated even
        /// when nothing matched.
        /// </summary>
        public void RemoveMeasurementOneDay(string device, DateTime date)
        {
            try
            {
                if (_measurements.Exists(x => x.DeviceName == device && date.Date == x.Date.Date))
                {
                    List<MeasurementsOneDay> valRemove = _measurements.Where(x => x.DeviceName == device && date.Date == x.Date.Date).ToList();
                    // A new list is built rather than modifying _measurements in place.
                    _measurements = _measurements.Except(valRemove).ToList();

                }

                MeasurementListChanged();
            }
            catch
            {
                UpdatePieChart(DateTime.Now, DateTime.Now, -1, -1);
            }
        }

        /// <summary>
        /// Removes all days for one device, then recalculates from whatever remains.
        /// </summary>
        public void RemoveMeasurement(string device)
        {
            try
            {
                if (_measurements.Exists(x => x.DeviceName == device))
                {
                    List<MeasurementsOneDay> valRemove = _measurements.Where(x => x.DeviceName == device).ToList();
                    _measurements = _measurements.Except(valRemove).ToList();

                }

                MeasurementListChanged();
            }
            catch
            {
                UpdatePieChart(DateTime.Now, DateTime.Now, -1, -1);
            }
        }

        /// <summary>
        /// _liveFrom is set to MinValue, so MeasurementListChanged skips the live fallback and,
        /// with the list empty, shows the no-data view.
        /// </summary>
        public void ResetMeasurements()
        {
            _liveMiddlePercentage = -1;
            _liveUpperPercentage = -1;
            _liveFrom = DateTime.MinValue;
            _liveTo = DateTime.MaxValue;
            _measurements.Clear();

            MeasurementListChanged();
        }

        /// <summary>
        /// Chooses what to draw in order of priority: pooled daily points, then live figures, then
        /// the placeholder.
        /// </summary>
        private void MeasurementListChanged()
        {
            if (_measurements.Any(x => x.Measurements.Count > 0))
            {
                // Entries with empty collections add nothing here. The time span runs from the
                // smallest to the largest X, which are OLE Automation dates.
                List<DataPoint> values = _measurements.SelectMany(x => x.Measurements).ToList();
                DateTime start = DateTime.FromOADate(values.Min(x => x.XValue));
                DateTime end = DateTime.FromOADate(values.Max(x => x.XValue));
                NoiseCalculator calc = new NoiseCalculator();

                // Only the second and third entries of the result are used; the green share is
                // derived later.
                float[] percents = calc.GetPercentage(values, _lower, _upper);

                UpdatePieChart(start, end, percents[1], percents[2]);
            }
            else
            {
                if (_liveFrom > DateTime.MinValue && _liveTo > DateTime.MinValue)
                {
                    UpdatePieChart(_liveFrom, _liveTo, _liveMiddlePercentage, _liveUpperPercentage);
                }
                else
                {
                    NoDataView();
                }
            }
        }

        /// <summary>
        /// Rounds both shares to whole percents and derives green as the remainder. For 23.4 and
        /// 10.6 this gives 23 and 11, so green is 100 - 23 - 11 = 66. Labels are refreshed first so
        /// they match the current limits and type even on the no-data path.
        /// </summary>
        private void UpdatePieChart(DateTime from, DateTime to, float middlePercentage, float upperPercentage)
        {
            float middle = (float)Math.Round(middlePercentage);
            float upper = (float)Math.Round(upperPercentage);
            float low = 100 - middle - upper;

            lblGreenLabel.Text = string.Format(_measurement.TypeDescription()+" 0-{0:0} dB:", _lower);
            lblYellowLabel.Text = string.Format(_measurement.TypeDescription()+" {0:0}-{1:0} dB:", _lower, _upper);
            lblRedLabel.Text = string.Format(_measurement.TypeDescription()+" {0:0}-120 dB:", _upper);

            // Math.Round keeps -1 at -1, so the "no data" marker survives rounding.
            if (middle != -1 && upper != -1)
            {
                this.lblTimeInterval.Text = "Time interval: " + from.ToString("yyyy-MM-dd HH:mm:ss") + " - " + to.ToString("yyyy-MM-dd HH:mm:ss");
                double[] yValues = { low, middle, upper };
                string[] xValues = { "OK", "Attention", "Critical" };

                this.chart1.Series[0]["PieLabelStyle"] = "Disabled";
                // DataBindXY replaces all points. The fixed order OK, Attention, Critical is what
                // makes indices 0, 1 and 2 below colour the right slices.
                this.chart1.Series[0].Points.DataBindXY(xValues, yValues);
                this.chart1.Series[0].Points[0].Color = Color.FromArgb(121, 183, 100);
                this.chart1.Series[0].Points[1].Color = Color.FromArgb(237, 210, 67);
                this.chart1.Series[0].Points[2].Color = Color.FromArgb(213, 82, 87);
                this.chart1.Series[0].Points[0].BackSecondaryColor = Color.White;
                this.chart1.Series[0].Points[0].BackGradientStyle = GradientStyle.DiagonalRight;

                // Rounding can push green below 1 or even below 0. For 60.6 and 39.6 the shares
                // become 61 and 40, so green is -1, and that is shown as "< 1 %".
                if (low < 1)
                {
                    this.lblGreenPercent.Text = "< 1 %";
                }
                else
                {
                    this.lblGreenPercent.Text = string.Format("{0:0} %", low);
                }

                // A share that rounds to 0, such as 0.4, is also shown as "< 1 %" and not "0 %".
                if (middle < 1)
                {
                    this.lblYellowPercent.Text = "< 1 %";
                }
                else
                {
                    this.lblYellowPercent.Text = string.Format("{0:0} %", middle);
                }

                if (upper < 1)
                {
                    this.lblRedPercent.Text = "< 1 %";
                }
                else
                {
                    this.lblRedPercent.Text = string.Format("{0:0} %", upper);
                }
            }
            else
            {
                NoDataView();
            }
        }

        /// <summary>
        /// Draws one full slice with its label enabled so the "No valid data" text appears on the
        /// pie, and blanks the three percentage labels.
        /// </summary>
        private void NoDataView()
        {
            this.lblTimeInterval.Text = "-";
            double[] yValues = { 1 };
            string[] xValues = { "No valid data" };

            this.chart1.Series[0]["PieLabelStyle"] = "Enabled";
            this.chart1.Series[0].Points.DataBindXY(xValues, yValues);
            this.chart1.Series[0].Points[0].Color = Color.FromArgb(237, 210, 67);

            this.lblGreenPercent.Text = "";
            this.lblYellowPercent.Text = "";
            this.lblRedPercent.Text = "";
        }

        /// <summary>
        /// A JPEG has no transparency, so the chart background is forced to white and the help text
        /// is hidden while the control is drawn into a bitmap of its own size. Afterwards the
        /// background is set to Transparent and the help label is shown, whatever their earlier
        /// state was.
        /// </summary>
        public void SaveToImage(string path)
        {
            chart1.BackColor = Color.White;
            chart1.Invalidate();

            lblSliderHelp.Visible = false;

            Bitmap bmp = new Bitmap(this.Width, this.Height);
            DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
            bmp.Save(path, System.Drawing.Imaging.ImageFormat.Jpeg);
            bmp.Dispose();

            chart1.BackColor = Color.Transparent;
            lblSliderHelp.Visible = true;
        }

        /// <summary>
        /// Same rendering as SaveToImage, but the bitmap is returned undisposed, so the caller owns
        /// it.
        /// </summary>
        public Image GetImage()
        {
            chart1.BackColor = Color.White;
            chart1.Invalidate();

            lblSliderHelp.Visible = false;

            Bitmap bmp = new Bitmap(this.Width, this.Height);
            DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));

            chart1.BackColor = Color.Transparent;
            lblSliderHelp.Visible = true;
            return bmp;
        }

        /// <summary>
        /// Writes one row per minute from the X-axis minimum up to, but not including, the maximum,
        /// with one column per enabled series. The header is written with WriteAllText, so an
        /// existing file is overwritten.
        /// </summary>
        public void SaveToCsv(string path)
        {
            // The export runs on a background thread. Progress and errors are reported through
            // ProgressIndicator rather than returned.
            Thread exportThread = new Thread(() =>
                {
                    try
                    {
                        ProgressIndicator.DescribeAction("Exporting to CSV file");
                        ProgressIndicator.HandleProgress(2);
                        string buffer = "";

                        List<Series> series = new List<Series>();
                        // The culture's list separator lets spreadsheet programs in that locale
                        // split the columns correctly.
                        string listSeperator = Helpers.GetCulture().TextInfo.ListSeparator;
	                    foreach (System.Windows.Forms.DataVisualization.Charting.Series s in this.chart1.Series)
                        {
                            if (s.Enabled)
                            {
                                series.Add(s);
                            }
                        }

                        // The X-axis bounds are OLE Automation dates and define the export range.
                        DateTime currentDateTime = DateTime.FromOADate(chart1.ChartAreas["ChartArea1"].AxisX.Minimum);
                        DateTime endDateTime = DateTime.FromOADate(chart1.ChartAreas["ChartArea1"].AxisX.Maximum);

                        DateTime currentCol1 = currentDateTime;
                        // Holds one search-start index per series. It advances after each hit so
                        // later minutes do not rescan points already matched.
                        int[] arrCol = new int[series.Count];

                        //create head
                        buffer += "Date time" + listSeperator;
                        foreach (Series s in series)
                        {
                            buffer += s.LegendText + listSeperator;
                        }
                        buffer += "\r\n";
                        File.WriteAllText(path, buffer);
                        buffer = "";

                        // The bound is exclusive. With a minimum of 10:00 and a maximum of 10:03,
                        // rows are produced for 10:00, 10:01 and 10:02 only.
                        for (currentCol1 = currentDateTime; currentCol1 < endDateTime; currentCol1 = currentCol1.AddMinutes(1))
                        {
                            bool end = false;
                            double currentDateTimeNormal = currentCol1.ToOADate();
                            int col = 0;
                            string rowBuffer = "";

                            rowBuffer += currentCol1.ToShortDateString() + " " + currentCol1.ToLongTimeString() + listSeperator;

                            foreach (Series s in series)
                            {
                                // Clamps the start index to the last point once a series is
                                // exhausted, so FindByValue is never given an index past the end.
                                if (arrCol[col] >= s.Points.Count) arrCol[col] = s.Points.Count - 1;
                                // A match requires X to equal the minute exactly; a point at
                                // 10:00:30 never matches any row.
                                DataPoint p = s.Points.FindByValue(currentDateTimeNormal, "X", arrCol[col]);
                                if (p != null)
                                {
                                    // Records that at least one series had a value in this minute.
                                    // Rows where every series is empty are dropped at the end of
                                    // the loop.
                                    if (end == false) end = true;
                                    rowBuffer += string.Format("{0:0.0}", p.YValues[0]) + listSeperator;
                                    arrCol[col]++;
                                }
                                else
                                {
                                    rowBuffer += listSeperator;
                                }
                                col++;
                            }
                            if (end == true) buffer += rowBuffer + "\r\n";

                            // Flushes roughly every 30000 characters so the whole export is not
                            // held in one growing string.
                            if (buffer.Length > 30000)
                            {
                                File.AppendAllText(path, buffer);
                                buffer = "";
                            }
                        }
                        // Writes the remainder, which may be empty when the last flush happened at
                        // the end of the loop.
                        File.AppendAllText(path, buffer);
                        ProgressIndicator.HandleProgress(100);
                    }
                    catch (Exception ex)
                    {
                        ProgressIndicator.HandleError(ex.Message);
                    }
                });

            exportThread.Start();
        }

        private void lblTimeInterval_Click(object sender, EventArgs e)
        {

        }
    }
}
