/*
 * Shows one device's level as a vertical bar. SetValue stores a reading and sets the control's
 * height from it, and the paint handler fills that height with green, yellow and red bands split
 * at the device's two LED thresholds, then draws the caption rotated up the column. Three timers
 * share the _alpha, _state and _timeoutData fields: timer2 fades the bar in after each reading,
 * timer3 dims it when readings stop, and timer1 raises OnMousePointerStationary once the pointer
 * rests. Set Device before readings arrive, because SetValue and SetGettingCache take the caption
 * from _device.
 */
using ElreTec.DebugTools;
using ElreTec.Model;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace ElreTec.View
{
    public class StackedColumn : UserControl
    {
        private IContainer components;
        /// <summary>
        /// Lower end of the scale. It is not assigned in this class, so it stays at its default of
        /// 0 in every calculation below.
        /// </summary>
        private float _min;
        /// <summary>
        /// Value under the mouse pointer, scaled to the current reading by StackedColumn_MouseMove.
        /// </summary>
        private float _mouseValue;
        /// <summary>
        /// Value sent by the last timer1 tick, kept so that a resting pointer is reported only
        /// once.
        /// </summary>
        private float _lastMouseValue;
        /// <summary>
        /// Opacity (0 to 255) used for every band colour. It starts at 0, SetValue sets it to 180,
        /// timer2 raises it to 255 and timer3 drops it to 50.
        /// </summary>
        private int _alpha;
        private Timer timer1;
        private Timer timer2;
        protected Timer timer3;
        private int _mouseY;
        private bool _mouseIn;
        private enum State
        {
            Disconnected,
            GettingCache,
            Online
        }
        /// <summary>
        /// Starts as Disconnected, the enum's first member. SetGettingCache and SetValue move it
        /// forward, and nothing in this class sets it back.
        /// </summary>
        private State _state;
        protected string _columnName = "Unknown";
        protected float _lower = 10;
        protected float _upper = 20;
        /// <summary>
        /// Top of the value scale: a value equal to _max maps to _maxHeightPixels.
        /// </summary>
        private float _max = 130;
        private int _maxHeightPixels = 300;
        private float _currValueDB = 140;
        /// <summary>
        /// True until the first SetValue and again after timer3 expires. It controls the "(Waiting
        /// for data)" suffix in the Device setter and the flag sent with the mouse event.
        /// </summary>
        private bool _timeoutData = true;
        /// <summary>
        /// Stays at -100 until the first SetValue supplies a real value.
        /// </summary>
        private int _rssi = -100;
        private DateTime _lastMeasurementTime = DateTime.MinValue;
        protected KnownDevice _device;
        public ElreTec.Model.Common.Measurement MeasurementType{ get; set; }

        public StackedColumn()
        {
            InitializeComponent();
            _device = new KnownDevice();
            // we don't get device information from the outset, fall back on its name
            if (_device.MeasPointName == "")
                _device.MeasPointName = _device.Name;
            this.MeasurementType = global::ElreTec.Model.Common.Measurement.leq1min;
        }
        public int MaxHeight
        {
            get
            {
                return _maxHeightPixels;
            }
            set
            {
                _maxHeightPixels = value;
                // Height tracks the value, so a change of pixel scale resizes the control at once.
                this.Height = HeightFromValueDB(_currValueDB);
                this.Invalidate();
            }
        }

        public int RSSI
        {
            get
            {
                return _rssi;
            }
        }

        public DateTime LastMeasurementTime
        {
            get
            {
                return _lastMeasurementTime;
            }
        }

        public KnownDevice Device
        {
            get
            {
                return _device;
            }
            set
            {
                _device = value;
                // use device information to fill in the blanks
                _columnName = _device.MeasPointName;
                // The suffix is added only here. SetValue removes it, and a later timer3 timeout
                // does not add it back.
                if(_timeoutData || _state == State.Disconnected)
                    _columnName += " (Waiting for data)";
                // The yellow LED's low level becomes the green/yellow boundary and the red LED's
                // low level the yellow/red boundary.
                _lower = _device.LedConfigYellow.LowLevel;
                _upper = _device.LedConfigRed.LowLevel;                
                Invalidate();
            }
        }

        public void ClearAlarm()
        {
            
            Invalidate();
        }
        public void SetAlarmValue(DateTime rxTime, float valueDB)
        {
            
            Invalidate();
        }

        public void SetValue(DateTime rxTime, float valueDB, int rssi)
        {
            // Any reading moves the state to Online, which ends both the grey disconnected look
            // and the cache look.
            _state = State.Online;
            _timeoutData = false;
            _columnName = _device.MeasPointName;
            // The fade restarts at 180, so timer2 reaches full opacity in two ticks: 240, then 300
            // clamped to 255.
            _alpha = 180;

            _currValueDB = valueDB;
            _rssi = rssi;
            _lastMeasurementTime = rxTime;
            Height = HeightFromValueDB(valueDB);
            // Stopping and then starting restarts the full interval. For timer3, steady readings
            // keep pushing the timeout back, so it fires only after one whole interval passes with
            // no SetValue call.
            timer2.Stop();
            timer2.Start();

            timer3.Stop();
            timer3.Start();
            Invalidate();
        }
        public void SetGettingCache()
        {
            // only getting cache when disconnected/completed, make this the first info
            if (_state != State.GettingCache)
            {
                // The guard stops repeated calls from rebuilding the caption and repainting each
                // time.
                _state = State.GettingCache;
                _columnName = _device.MeasPointName;
                _columnName += "(Receiving cache)";
                Invalidate();
            }
        }

        public float CurrentValue
        {
            get
            {
                return _currValueDB;
            }
        }

        private int HeightFromValueDB(float valueDB)
        {
            // With _min at 0, _max 130 and 300 pixels: 65 gives 150 and 10 gives 23, because the
            // cast truncates 23.07. Values above _max give more than _maxHeightPixels, for example
            // 140 gives 323.
            return (int)((valueDB) / (_max - _min) * _maxHeightPixels);
        }

        private void StackedColumn_Paint(object sender, PaintEventArgs e)
        {
            // The bands are drawn first, then the pointer line, so the caption is painted over
            // both.
            DrawStackedBar(e, _lower, _upper, _currValueDB);
            if (_mouseIn)
            {
                DrawHorizontalLine(e, _mouseY, Color.Black);
            }
            PrintCaption(e, _columnName);
        }

        private void PrintCaption(PaintEventArgs e, string text)
        {
            // Create the text and the text font.
            FontFamily family = new FontFamily("Arial"); ;
            Font font = new Font(
            family,
            12,
            FontStyle.Regular,
            GraphicsUnit.Point);

            // Set format of string.            
            StringFormat drawFormat = new StringFormat();
            var brushBlue = new SolidBrush(Color.FromArgb(255, 0, 0, 255));
            

            drawFormat.Alignment = StringAlignment.Near;
            drawFormat.LineAlignment = StringAlignment.Center;

            SizeF size = e.Graphics.MeasureString(text, Font);

            SizeF graphSize = e.Graphics.VisibleClipBounds.Size;

            // Moving the origin to the bottom left and rotating by 270 degrees makes the text run
            // upward. The layout rectangle swaps width and height, so Near starts the text at the
            // bottom and Center centres it across the column's width.
            e.Graphics.TranslateTransform(0, graphSize.Height);

            e.Graphics.RotateTransform(270);

            e.Graphics.DrawString(text, font, Brushes.White, new RectangleF(0, 0, graphSize.Height,graphSize.Width), drawFormat);

            e.Graphics.ResetTransform(); //this is important - otherwise your transformation will not be cleared
        }
        public delegate void MousePointerStationary(StackedColumn sender, float valueDB, int y, bool inside);
        public event MousePointerStationary OnMousePointerStationary;

        private void StackedColumn_MouseMove(object sender, MouseEventArgs e)
        {
            //timer isn't enabled until mouse enters, thus you can't abort it's capture
            //so restart timer manually
            timer1.Stop();
            // Each move restarts the interval, so timer1 ticks only after the pointer has stayed
            // still for a full interval.
            timer1.Start();

            // Scaled to the current reading, not to _max. Example: with Height 300, Y 75 and a
            // current value of 80, the result is (225/300)*80 = 60.
            _mouseValue = _min+((this.Height - e.Y)/(float)this.Height)*(_currValueDB-_min);
            _mouseY = e.Y;
            Invalidate();
        }

        private void StackedColumn_MouseHover(object sender, EventArgs e)
        {
            
        }


        private void DrawGradientBar(PaintEventArgs e, Color start, Color middle, Color end, int startY, int endY)
        {
            // At angle 0 the gradient runs across ClientRectangle's width, so each band shades
            // from left to right while rect only limits which rows are filled. InterpolationColors
            // replaces the two Red colours.
            LinearGradientBrush myLinearGradientBrush =
               new LinearGradientBrush(ClientRectangle, Color.Red, Color.Red,
                                      0f, false);
            ColorBlend myColorBlend = new ColorBlend();
            // The middle colour sits at 3/7 of the width, about 12.9 pixels on a 30-pixel-wide
            // column.
            float OneThirdStop = 3f / 7f;
            myColorBlend.Positions = new float[] { 0, OneThirdStop, 1 };
            myColorBlend.Colors = new Color[] { start, middle, end };
            myLinearGradientBrush.InterpolationColors = myColorBlend;
            Rectangle rect = new Rectangle(0, startY, Width, endY - startY);
            e.Graphics.FillRectangle(myLinearGradientBrush, rect);
            myLinearGradientBrush.Dispose();
        }

        public void DrawStackedBar(PaintEventArgs e, float lower, float upper, float current)
        {
            Graphics pe = e.Graphics;
                int heightLower = HeightFromValueDB(lower);
                int heightUpper = HeightFromValueDB(upper);
            // In Online and GettingCache, a lower threshold that maps to 0 pixels or less means
            // nothing is drawn. Disconnected always draws the full grey bar.
            if (heightLower > 0 || _state == State.Disconnected)
            {
                 if(_state == State.Disconnected)
                 {
                    DrawGradientBar(e, System.Drawing.Color.FromArgb(_alpha, 0, 0, 0), System.Drawing.Color.FromArgb(_alpha, 155, 155, 155), System.Drawing.Color.FromArgb(_alpha, 100, 100, 100), 0, Height);
                 }
                 else if (_state == State.GettingCache)
                 {
                    DrawGradientBar(e, System.Drawing.Color.FromArgb(_alpha, 195, 93, 15), System.Drawing.Color.FromArgb(_alpha, 206, 124, 53), System.Drawing.Color.FromArgb(_alpha, 207, 133, 76), 0, Height);
                 }
                 else
                 {
                    // Example with a lower threshold of 10, an upper of 20 and Height 150: heights
                    // 23 and 46, so green fills y 127 to 150, yellow 104 to 127 and red 0 to 104.
                    DrawGradientBar(e, System.Drawing.Color.FromArgb(_alpha, 0, 164, 60), System.Drawing.Color.FromArgb(_alpha, 71, 188, 96), System.Drawing.Color.FromArgb(_alpha, 36, 129, 66), Height - heightLower, Height);
                    if (heightUpper > heightLower)
                    {
                        DrawGradientBar(e, System.Drawing.Color.FromArgb(_alpha, 255, 221, 109), System.Drawing.Color.FromArgb(_alpha, 255, 246, 182), System.Drawing.Color.FromArgb(_alpha, 236, 178, 0), Height - heightUpper, Height - heightLower);
                    }
                    // When heightUpper is at least Height, the reading is below the upper
                    // threshold and no red band is drawn.
                    if (heightUpper < Height)
                    {
                        DrawGradientBar(e, System.Drawing.Color.FromArgb(_alpha, 235, 18, 23), System.Drawing.Color.FromArgb(_alpha, 255, 140, 143), System.Drawing.Color.FromArgb(_alpha, 210, 54, 57), 0, Height - heightUpper);
                   }
                }
            }

        }

        private void DrawHorizontalLine(PaintEventArgs e, int y,Color color)
        {
            Graphics pe = e.Graphics;
            SolidBrush myBrush = new SolidBrush(color);
            // Draws a 2-pixel-high strip across the full width at the pointer's y.
            pe.FillRectangle(myBrush, 0, y, Width,2);
            myBrush.Dispose();
            
        }
        private void StackedColumn_MouseLeave(object sender, EventArgs e)
        {
            _mouseIn = false;
            // Disabling the timer drops any pending stationary tick. MouseEnter enables it again.
            timer1.Enabled = false;

            // On leaving, the last value is reported even if it matches the previous report. The
            // final argument is true when the device is disconnected or its data has timed out.
            if (OnMousePointerStationary != null)
                OnMousePointerStationary(this, _mouseValue, _mouseY, _state==State.Disconnected || _timeoutData);

            Invalidate();
        }


        private void StackedColumn_MouseEnter(object sender, EventArgs e)
        {
            _mouseIn = true;
            timer1.Enabled = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            //timer repaints window so cursor can move
            Invalidate();

        }

        private void timer1_Tick_1(object sender, EventArgs e)
        {
            // Reports only when the value changed since the previous tick's report.
            if(OnMousePointerStationary != null )
                if(_lastMouseValue!=_mouseValue)
                    OnMousePointerStationary(this, _mouseValue, _mouseY, _state == State.Disconnected || _timeoutData);
            //stop ourselves, we'll be restarted again if mouse moves
            timer1.Stop();
            _lastMouseValue = _mouseValue;
        }

        private void timer2_Tick(object sender, EventArgs e)
        {
            if (_alpha < 255){
                // Steps of 60 overshoot 255, so the clamp is also what stops the timer.
                _alpha += 60;
                if (_alpha > 255)
                {
                    _alpha = 255;
                    timer2.Stop();
                }
                Invalidate();
            }
        }
        private void timer3_Tick(object sender, EventArgs e)
        {
            timer3.Stop();
            _timeoutData = true;
            // timer2 has already stopped at 255 and is not restarted here, so the bar stays dimmed
            // until the next SetValue.
            _alpha = 50;
            Invalidate();
            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.timer3 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick_1);
            this.timer2.Enabled = true;
            this.timer2.Interval = 200;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            this.timer3.Interval = 70000;
            this.timer3.Tick += new System.EventHandler(this.timer3_Tick);
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "StackedColumn";
            this.Size = new System.Drawing.Size(30, 308);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.StackedColumn_Paint);
            this.MouseEnter += new System.EventHandler(this.StackedColumn_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.StackedColumn_MouseLeave);
            this.MouseHover += new System.EventHandler(this.StackedColumn_MouseHover);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.StackedColumn_MouseMove);
            this.ResumeLayout(true);

        }
    }
}
