using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ElreTec.Interfaces;

namespace ElreTec.View
{
    /// <summary>
    /// "Show in chart" drop-down: a slider over the measures a chart can show. Each position
    /// stands for a value as Common.MeasurementFromInterval reads it: 1..60 LAeq over that many
    /// minutes, 0 LAeq per second, -1 LAeq over the whole run, -2 LCpeak, -3/-4 LAF/LAS, -5/-6
    /// LCF/LCS, 100000 LCeq per second and 100000 + n LCeq over n minutes. Moving the slider
    /// raises OnLaeqValueChange with that value (and ItemClicked with the position). Devices with
    /// per-second data get every measure, the others only the minute averages.
    /// </summary>
    public class LaeqSlider : DropDown
    {
        public delegate void LaeqValueChange(int valueMinutes);
        public event LaeqValueChange OnLaeqValueChange;

        private static readonly Tuple<int, string>[] HighRes =
        {
            Tuple.Create(-3, "LAF"), Tuple.Create(-4, "LAS"), Tuple.Create(0, "LAeq,1s"),
            Tuple.Create(1, "LAeq,1min"), Tuple.Create(5, "LAeq,5min"), Tuple.Create(10, "LAeq,10min"),
            Tuple.Create(15, "LAeq,1/4h"), Tuple.Create(30, "LAeq,1/2h"), Tuple.Create(60, "LAeq,1h"),
            Tuple.Create(-1, "LAeq,all"), Tuple.Create(-2, "LC peak"), Tuple.Create(-5, "LCF"),
            Tuple.Create(-6, "LCS"), Tuple.Create(100000, "LCeq,1s"), Tuple.Create(100001, "LCeq,1min"),
            Tuple.Create(100010, "LCeq,10min"), Tuple.Create(100015, "LCeq,15min"), Tuple.Create(100060, "LCeq,1h")
        };

        private static readonly Tuple<int, string>[] LowRes = HighRes.Where(x => x.Item1 > 0 && x.Item1 <= 60).ToArray();

        private readonly TrackBar _slider = new TrackBar();
        private readonly Label _label = new Label();
        private Tuple<int, string>[] _intervals = HighRes;
        private int _value;
        private bool _setting;

        public LaeqSlider()
        {
            Height = 80;
            BackColor = Color.White;
            _label.SetBounds(10, 5, Width - 20, 22);
            _label.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _label.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _slider.SetBounds(10, 30, Width - 20, 45);
            _slider.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _slider.LargeChange = 1;
            _slider.TickStyle = TickStyle.BottomRight;
            _slider.ValueChanged += Slider_ValueChanged;
            Controls.Add(_label);
            Controls.Add(_slider);
            SetIntervals(HighRes);
        }

        /// <summary>The value of the measure shown; setting it moves the slider without raising anything.</summary>
        public int CurrentValue
        {
            get { return _value; }
            set { SetValue(value, false); }
        }

        public void SetHighResIntervals()
        {
            SetIntervals(HighRes);
        }

        public void SetLowResIntervals()
        {
            SetIntervals(LowRes);
        }

        /// <summary>Moves the slider to the measure with this value; sendEvent raises OnLaeqValueChange as a user's move does.</summary>
        public void SetValue(int value, bool sendEvent)
        {
            _value = value;
            ShowValue();
            if (sendEvent)
                OnLaeqValueChange?.Invoke(_value);
        }

        /// <summary>A value the new set lacks falls back to the set's first minute average.</summary>
        private void SetIntervals(Tuple<int, string>[] intervals)
        {
            _intervals = intervals;
            _setting = true;
            _slider.Maximum = intervals.Length - 1;
            _setting = false;
            if (!intervals.Any(x => x.Item1 == _value))
                _value = intervals.First(x => x.Item1 > 0).Item1;
            ShowValue();
        }

        private void ShowValue()
        {
            int pos = Array.FindIndex(_intervals, x => x.Item1 == _value);
            _label.Text = "Show in chart: " + (pos >= 0 ? _intervals[pos].Item2 : "-");
            _setting = true;
            if (pos >= 0)
                _slider.Value = pos;
            _setting = false;
        }

        private void Slider_ValueChanged(object sender, EventArgs e)
        {
            if (_setting)
                return;
            _value = _intervals[_slider.Value].Item1;
            ShowValue();
            OnLaeqValueChange?.Invoke(_value);
            HandleClick(_slider.Value, _value);
        }
    }
}
