using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ElreTec.Controller;
using ElreTec.Controller.UsbSockets;
using ElreTec.DebugTools;
using ElreTec.Model;
using static ElreTec.Model.Common;

namespace ElreTec.View
{
    /// <summary>
    /// Live view of the meter on the USB cable: its name and location, its latest levels (from the
    /// measurement frames: LAF, LAS, LAeq 1 s, LC peak; from the leq frames: LAeq over 1, 15 and
    /// 60 minutes) and the live chart; a tick by a level shows or hides its curve. The lines drop
    /// to zero while the meter is away.
    /// </summary>
    public class LiveMeasurement : UserControl
    {
        private static readonly Measurement[] Levels =
        {
            Measurement.fastdBA, Measurement.slowdBA, Measurement.laeq1s, Measurement.LCpeak,
            Measurement.leq1min, Measurement.leq15min, Measurement.leq60min
        };

        private MeterSocket _socket;
        private readonly RealTimeData _chart = new RealTimeData { Dock = DockStyle.Fill };
        private readonly Label _header = new Label
        {
            AutoSize = true,
            Font = new Font("Verdana", 15.75F, FontStyle.Bold, GraphicsUnit.Point, 0),
            ForeColor = Color.FromArgb(51, 51, 51),
            Margin = new Padding(25, 10, 3, 0)
        };
        private readonly Dictionary<Measurement, Label> _values = new Dictionary<Measurement, Label>();
        private string _name = "";
        private string _location = "";

        /// <summary>
        /// basicSeries: the chart draws the meter's own curves (RealTimeData.CreateSeriesBasic),
        /// fed by its measurement and leq frames.
        /// </summary>
        public LiveMeasurement(bool basicSeries)
        {
            BackColor = Color.White;
            Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Size = new Size(1085, 580);
            NoFlickerTableLayout page = new NoFlickerTableLayout { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 3 };
            page.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            page.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            page.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            FlowLayoutPanel values = new FlowLayoutPanel { AutoSize = true, Margin = new Padding(25, 5, 3, 5) };
            foreach (Measurement m in Levels)
            {
                CheckBox show = new CheckBox { Text = m.TypeDescription(), Checked = true, AutoSize = true, Tag = m, Margin = new Padding(3, 3, 0, 3) };
                show.CheckedChanged += (s, e) => _chart.SetMeasurementVisible((Measurement)show.Tag, show.Checked);
                _values[m] = new Label { AutoSize = true, Font = new Font("Arial", 12F, FontStyle.Bold), Margin = new Padding(0, 7, 25, 3) };
                values.Controls.Add(show);
                values.Controls.Add(_values[m]);
            }
            page.Controls.Add(_header, 0, 0);
            page.Controls.Add(values, 0, 1);
            page.Controls.Add(_chart, 0, 2);
            Controls.Add(page);

            if (basicSeries)
            {
                _chart.ClearAllSeries();
                _chart.CreateSeriesBasic();
            }
            ShowHeader();
            LevelMeter.OnConnectionChange += ShowConnection;
            LevelMeter.OnRealTimeDataBasic += (dt, laf, laeq1s, las, lcpeak, lcf, lcs, lceq1s) =>
                ShowLevels(new[] { Measurement.fastdBA, Measurement.laeq1s, Measurement.slowdBA, Measurement.LCpeak }, new[] { laf, laeq1s, las, lcpeak });
            LevelMeter.OnLEQDataBasic += (laeq1min, laeq10min, laeq15min, laeq60min, lceq1min, lceq10min, lceq15min, lceq60min, peaks) =>
                ShowLevels(new[] { Measurement.leq1min, Measurement.leq15min, Measurement.leq60min }, new[] { laeq1min, laeq15min, laeq60min });
            LevelMeter.OnNameOnlyConfiguration += name => { _name = name; ShowHeader(); };
            LevelMeter.OnLocationOnlyConfiguration += location => { _location = location; ShowHeader(); };
            VisibleChanged += (s, e) => AskName();
        }

        /// <summary>
        /// The meter's socket, which the page asks for the meter's name and location when it is
        /// shown before they are known.
        /// </summary>
        public void MeterSocket(MeterSocket socket)
        {
            _socket = socket;
        }

        private void AskName()
        {
            if (Visible && _name == "" && _socket != null && LevelMeter.IsConnected)
            {
                new Thread(() =>
                {
                    try
                    {
                        _socket.RequestName();
                        _socket.RequestLocation();
                    }
                    catch (Exception ex)
                    {
                        DebugLog.Log(ex.Message);
                    }
                }) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// A meter that arrives starts its curves from zero and is asked for its name; one that
        /// leaves drops them to zero and clears its levels.
        /// </summary>
        private void ShowConnection(bool isConnected)
        {
            if (InvokeRequired)
            {
                Invoke(new LevelMeter.dConnectionChange(ShowConnection), isConnected);
                return;
            }
            if (isConnected)
            {
                _chart.PrependZerosBeforeNewData();
                AskName();
            }
            else
            {
                _name = "";
                _location = "";
                _chart.NewConnection();
            }
            ShowHeader();
        }

        private void ShowHeader()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ShowHeader));
                return;
            }
            if (LevelMeter.IsConnected)
            {
                _header.Text = _location == "" ? _name : _name + ", " + _location;
                return;
            }
            _header.Text = "(Please attach a device to see its live levels)";
            foreach (Label value in _values.Values)
            {
                value.Text = "--.-";
            }
        }

        private void ShowLevels(Measurement[] measurements, float[] levels)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<Measurement[], float[]>(ShowLevels), measurements, levels);
                return;
            }
            for (int i = 0; i < measurements.Length; i++)
            {
                _values[measurements[i]].Text = levels[i].ToString("0.0");
            }
        }
    }
}
