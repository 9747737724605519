using System.Drawing;
using System.Windows.Forms;
using ElreTec.Controller;
using static ElreTec.Model.Common;

namespace ElreTec.View
{
    /// <summary>
    /// Editor for the green, yellow and red noise limits (a LimitSlider) and the measurement they
    /// apply to. The caller reads GetValue and GetMeasurement after OK.
    /// </summary>
    public class NoiseLimitsDialog : SEdialog
    {
        /// <summary>
        /// The A-weighted levels a limit can be set on; a measurement handed in with
        /// SetMeasurement is added when it is not one of them.
        /// </summary>
        private static readonly Measurement[] _choices =
        {
            Measurement.laeq1s, Measurement.leq1min, Measurement.leq15min, Measurement.leq30min,
            Measurement.leq60min, Measurement.fastdBA, Measurement.slowdBA
        };

        private readonly LimitSlider _slider = new LimitSlider();
        private readonly ComboBox _measurement = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public NoiseLimitsDialog()
        {
            Title = "Noise limits";
            Message = "Drag the markers to set the levels (dB) where yellow and red begin.";
            ClientSize = new Size(840, 280);
            BackgroundImageLayout = ImageLayout.Stretch;
            var lbl = new Label { Text = "Measurement" };
            lbl.SetBounds(20, 103, 110, 24);
            _measurement.SetBounds(130, 100, 200, 24);
            _slider.Location = new Point(20, 160);
            foreach (var m in _choices)
                _measurement.Items.Add(m.TypeDescription());
            _measurement.SelectedIndex = 0;
            foreach (Control c in new Control[] { lbl, _measurement, _slider })
            {
                Controls.Add(c);
                c.BringToFront();
            }
        }

        public void SetBackgroundImage(Image image)
        {
            BackgroundImage = image;
        }

        public void ShowGreenButon(bool show)
        {
            _slider.ShowGreenButon(show);
        }

        public void SetLimits(float green, float yellow, float red)
        {
            _slider.SetLimits(green, yellow, red);
        }

        public float GetValue(LED led)
        {
            return _slider.GetValue(led);
        }

        public void SetMeasurement(Measurement m)
        {
            string text = m.TypeDescription();
            if (!_measurement.Items.Contains(text))
                _measurement.Items.Add(text);
            _measurement.SelectedItem = text;
        }

        public Measurement GetMeasurement()
        {
            return ((string)_measurement.SelectedItem).GetValueFromDescription<Measurement>();
        }
    }
}
