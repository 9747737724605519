/*
 * Shows a live sound-level chart whose background flashes an alarm overlay after sustained
 * readings above the red limit. AddDataPoint appends each reading, redraws the chart with yellow
 * and red bands, and counts consecutive readings over the red limit. timer1_Tick alternates
 * BackgroundImage between the plain chart and a chart-plus-overlay bitmap while the alarm is
 * active, and clears the alarm eight hours after it last started. Chart work in AddDataPoint,
 * timer1_Tick and RealtimeSimple_Resize is serialized by _imgLock, and the Device setter loads the
 * band limits.
 */
using ElreTec.Model;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElreTec.View
{
    public class RealtimeSimple : UserControl
    {
        // Fields
        private bool _alarmActive;
        
        /// <summary>
        /// Consecutive readings above _redLimit; any reading at or below the limit resets it to
        /// zero.
        /// </summary>
        private int alarmCount;       
        private ElreTec.Controller.Reporting.Chart _chart = new ElreTec.Controller.Reporting.Chart();
        
        private ElreTec.Model.KnownDevice _device;        
        private delegate void dUpdateDevice(ElreTec.Model.KnownDevice device);

        private object _imgLock = new object();
        /// <summary>
        /// The composite bitmap currently shown as BackgroundImage, kept so it can be disposed when
        /// replaced.
        /// </summary>
        private Bitmap _overlayImage;
        /// <summary>
        /// Default band limits until a device is assigned; both feed every chart regeneration and
        /// the red limit also drives the alarm.
        /// </summary>
        private float _yellowLimit = 50f;
        private float _redLimit = 70f;

        /// <summary>
        /// Last alarm trigger time; the timer clears the alarm once this is over eight hours old.
        /// </summary>
        private DateTime dtAlarmStarted = DateTime.Now;

        private IContainer components;
        private Timer timer1;
        private Button btnAck;
        private ToolTip toolTip1;

        #region properties
        public ElreTec.Model.KnownDevice Device
        {
            get
            {
                return _device;
            }
            set
            {
                _device = value;
                // Reloads the band limits from the new device.
                UpdateDevice(_device);
            }
        }
        #endregion

        public RealtimeSimple()
        {
            InitializeComponent();
            _chart.AxisX.AxisType = ElreTec.Controller.Reporting.Chart.Axis.AxisTypes.Xtime;
            _chart.AxisX.Title = "TIME";
            _chart.AxisY.Title = "SPL dB(A)";
            _chart.AxisY.Interval = 20;
            btnAck.Hide();
        }

        private void UpdateDevice(KnownDevice device)
        {
            if (this.InvokeRequired)
            {
                // The setter may run off the UI thread, so the call is marshalled and re-enters
                // this method on the UI thread.
                this.Invoke(new RealtimeSimple.dUpdateDevice(UpdateDevice), new object[] { device });
                return;
            }
            if (_device != null)
            {
                _redLimit = _device.LedConfigRed.LowLevel;
                _yellowLimit = _device.LedConfigYellow.LowLevel;
            }
        }

        /// <summary>
        /// Each call rebuilds and regenerates the whole chart, so the displayed image tracks every
        /// reading.
        /// </summary>
        public void AddDataPoint(DateTime dt, double value)
        {
            lock (_imgLock)
            {
                try
                {                    
                    _chart.AddDataPointSingleSeries(dt, value, new TimeSpan(0, 5, 0));
                        if (_device != null)
                        {
                            _chart.CreateChart(Width, Height, 0, _device.MeasPointName, Properties.Resources._1000x464_graf_back);
                        }
                        else
                        {
                            _chart.CreateChart(Width, Height, 0, "", Properties.Resources._1000x464_graf_back);
                        }
                    _chart.GenerateChartSingleSeries(_yellowLimit, _redLimit, Color.FromArgb(230, 71, 188, 96), Color.FromArgb(230, 236, 178, 0), Color.FromArgb(230, 235, 18, 23));
                    // Example with the default red limit of 70: readings 72, 75, 71, 80, 73 bring
                    // alarmCount to 5 and raise the alarm, and each later reading above 70
                    // restarts dtAlarmStarted; one reading of 70 or lower resets the count.
                    if (value > _redLimit)
                    {
                        alarmCount++;
                        if (alarmCount >= 5)
                        {
                            dtAlarmStarted = DateTime.Now;
                            _alarmActive = true;
                            btnAck.Show();
                        }
                    }
                    else
                    {
                        alarmCount = 0;
                    }
                }
                catch (Exception ex)
                {
                    ElreTec.DebugTools.DebugLog.Log(ex.Message);
                }
            }
        }

        #region timer1
        private bool _toggle = true;
        /// <summary>
        /// Runs every 500 ms, so the overlay frame and the plain chart alternate and each shows for
        /// one tick.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            lock (_imgLock)
            {
                int width = this.Width;
                int height = this.Height;
                // A zero-sized control falls to the plain chart branch, which avoids building an
                // overlay for an empty area.
                if (_toggle && (width > 0) && (height > 0))
                {
                        if (_alarmActive && _chart.ChartImage != null)
                        {
                            // Copies the chart image so drawing the overlay leaves
                            // _chart.ChartImage untouched for the plain frames.
                            Bitmap bt = new Bitmap(_chart.ChartImage);
                            bt.SetResolution(300f, 300f);
                            using (Graphics g = Graphics.FromImage(bt))
                            using (Image overlay = _chart.GetAlarmOverlay(width, height, 0, _device != null ? _device.Name : ""))
                            {
                                g.DrawImage(overlay, 0, 0);
                            }
                            
                            // The new bitmap is assigned before the previous one is disposed, so
                            // the control never holds a disposed image.
                            this.BackgroundImage = bt;
                            if (_overlayImage != null)
                            {
                                _overlayImage.Dispose();
                            }
                            _overlayImage = bt;
                        }
                }
                else
                {
                    if (_chart.ChartImage != null)
                    {
                        this.BackgroundImage = _chart.ChartImage;
                        if (_overlayImage != null)
                        {
                            _overlayImage.Dispose();
                            _overlayImage = null;
                        }
                    }
                }                
                // Ends the alarm eight hours after the last trigger even if nobody presses btnAck.
                if ((DateTime.Now - dtAlarmStarted).TotalHours > 8)
                {
                    _alarmActive = false;
                }
            }
            // Flipped outside the lock, so a zero-sized tick still advances the blink phase.
            _toggle = !_toggle;
        }
        #endregion

        #region RealtimeSimple Events
        /// <summary>
        /// Rebuilds the chart at the new size; any failure is swallowed and the old image stays.
        /// </summary>
        private void RealtimeSimple_Resize(object sender, EventArgs e)
        {
            lock (_imgLock)
            {
                try
                {
                    if (_device != null)
                    {
                        _chart.CreateChart(Width, Height, 0, _device.Name, Properties.Resources._1000x464_graf_back);
                    }
                    else
                    {
                        _chart.CreateChart(Width, Height, 0, "", Properties.Resources._1000x464_graf_back);
                    }
                    _chart.GenerateChartSingleSeries(_yellowLimit, _redLimit, Color.FromArgb(230, 71, 188, 96), Color.FromArgb(230, 236, 178, 0), Color.FromArgb(230, 235, 18, 23));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Manual acknowledgement, which stops the flashing; a later run of five readings above the
        /// limit raises the alarm again.
        /// </summary>
        private void btnAck_Click(object sender, EventArgs e)
        {
            _alarmActive = false;
            btnAck.Hide();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Starts timer1 enabled at 500 ms and hides nothing; the constructor hides btnAck after
        /// this runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.timer1 = new Timer(this.components);
            this.btnAck = new Button();
            this.toolTip1 = new ToolTip(this.components);
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // btnAck
            // 
            this.btnAck.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnAck.BackgroundImage = Properties.Resources.btnCheck;
            this.btnAck.BackgroundImageLayout = ImageLayout.Center;
            this.btnAck.FlatAppearance.BorderSize = 0;
            this.btnAck.FlatAppearance.MouseDownBackColor = Color.Gray;
            this.btnAck.FlatAppearance.MouseOverBackColor = Color.Lime;
            this.btnAck.FlatStyle = FlatStyle.Flat;
            this.btnAck.Location = new Point(537, 1);
            this.btnAck.Name = "btnAck";
            this.btnAck.Size = new Size(28, 28);
            this.btnAck.TabIndex = 0;
            this.toolTip1.SetToolTip(this.btnAck, "Click on this button to stop flashing");
            this.btnAck.UseVisualStyleBackColor = true;
            this.btnAck.Click += new EventHandler(this.btnAck_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            // 
            // RealtimeSimple
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnAck);
            this.DoubleBuffered = true;
            this.Name = "RealtimeSimple";
            this.Size = new Size(566, 343);
            this.Resize += new EventHandler(this.RealtimeSimple_Resize);
            this.ResumeLayout(false);
        }
    }
}
