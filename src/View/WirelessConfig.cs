using System.Drawing;
using System.Windows.Forms;

namespace ElreTec.View
{
    /// <summary>
    /// The 868 MHz radio address of a device in the configuration popup: channel (100-140, the
    /// receiver's range), net (0-255) and address in the net (1-30; the popup raises the maximum
    /// to 99 for the receiver itself).
    /// </summary>
    public class WirelessConfig : UserControl
    {
        public NumericUpDown Channel { get; } = new NumericUpDown { Minimum = 100, Maximum = 140, Value = 120 };
        public NumericUpDown Net { get; } = new NumericUpDown { Minimum = 0, Maximum = 255, Value = 1 };
        public NumericUpDown Addr { get; } = new NumericUpDown { Minimum = 1, Maximum = 30, Value = 1 };

        public WirelessConfig()
        {
            Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 175F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            string[] labels = { "Wireless channel:", "Wireless net:", "Address:" };
            NumericUpDown[] fields = { Channel, Net, Addr };
            for (int i = 0; i < fields.Length; i++)
            {
                table.RowStyles.Add(new RowStyle(SizeType.Percent, 33.3F));
                table.Controls.Add(new Label { Text = labels[i], AutoSize = true, Anchor = AnchorStyles.Left }, 0, i);
                fields[i].Anchor = AnchorStyles.Left | AnchorStyles.Right;
                fields[i].TextAlign = HorizontalAlignment.Center;
                table.Controls.Add(fields[i], 1, i);
            }
            Controls.Add(table);
        }
    }
}
