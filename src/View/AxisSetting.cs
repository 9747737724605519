/*
 * Dialog with three one-decimal number fields for a chart's Y axis. Each property reads its field
 * as a double and writes through Clamp, so a value outside the field's range is pulled to the
 * nearest bound. OK and Cancel set the dialog result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElreTec.View
{
    /// <summary>
    /// Dialog for the Y axis of a chart: its lowest and highest value and the distance between
    /// grid lines. The values are read back after OK.
    /// </summary>
    public class AxisSetting : Form
    {
        private NumericUpDown numMin;
        private NumericUpDown numMax;
        private NumericUpDown numInterval;

        public AxisSetting()
        {
            InitializeComponent();
        }

        public double Min
        {
            get => (double)numMin.Value;
            set => numMin.Value = Clamp(numMin, value);
        }

        public double Max
        {
            get => (double)numMax.Value;
            set => numMax.Value = Clamp(numMax, value);
        }

        public double Interval
        {
            get => (double)numInterval.Value;
            set => numInterval.Value = Clamp(numInterval, value);
        }

        /// <summary>
        /// NaN gives the field's minimum. For example, 1500 on a field capped at 1000 gives 1000,
        /// and 0 for the interval gives its minimum of 0.1.
        /// </summary>
        private static decimal Clamp(NumericUpDown num, double value)
        {
            if (double.IsNaN(value))
            {
                return num.Minimum;
            }
            return Math.Max(num.Minimum, Math.Min(num.Maximum, (decimal)value));
        }

        /// <summary>
        /// Rows are 32 pixels apart, with the box 3 pixels above its label so their text lines up:
        /// row 2 puts the label at y 79 and the box at y 76.
        /// </summary>
        private NumericUpDown AddRow(string text, int row, decimal minimum)
        {
            Controls.Add(new Label { Text = text, Location = new Point(12, 15 + row * 32), AutoSize = true });
            var num = new NumericUpDown
            {
                Location = new Point(110, 12 + row * 32),
                Width = 90,
                DecimalPlaces = 1,
                Minimum = minimum,
                Maximum = 1000
            };
            Controls.Add(num);
            return num;
        }

        private void InitializeComponent()
        {
            this.Text = "Y axis";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new Size(220, 145);
            this.numMin = AddRow("Minimum", 0, -1000);
            this.numMax = AddRow("Maximum", 1, -1000);
            this.numInterval = AddRow("Interval", 2, 0.1M);
            var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(44, 110) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(125, 110) };
            this.Controls.Add(btnOk);
            this.Controls.Add(btnCancel);
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
        }
    }
}
