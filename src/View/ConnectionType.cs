/*
 * A three-button selector for how a device connects: over USB to the PC, through the cloud, or
 * through dongles. Button clicks and the public SelectType call all go through UpdateButtons.
 * UpdateButtons stores the choice, paints the chosen button green and the other two white, and
 * raises OnConnectTypeChange to any subscribers. The paint handler draws a grey strip under the
 * buttons.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ElreTec.View
{
    public partial class ConnectionType : UserControl
    {
        public enum ConnectType
        {
            PC,
            Cloud,
            Dongle
        }

        public delegate void ConnectTypeChange(ConnectType type);
        public event ConnectTypeChange OnConnectTypeChange;

        /// <summary>
        /// Holds the last choice passed to UpdateButtons; until then it is PC, the enum's zero
        /// value.
        /// </summary>
        private ConnectType _selected;

        private Color _unselectColor = Color.FromArgb(255,255,255);
        private Color _selectColor = Color.FromArgb(7, 158, 48);

        public ConnectionType()
        {
            InitializeComponent();
        }

        public ConnectType GetSelectedType()
        {
            return _selected;
        }

        /// <summary>
        /// Lets other code set the choice; it runs the same path as a click, including raising the
        /// event.
        /// </summary>
        public void SelectType(ConnectType type)
        {
            UpdateButtons(type, false);
        }

        private void button3_Click(object sender, System.EventArgs e)
        {
            UpdateButtons(ConnectType.Dongle, true);
        }

        private void btnPC_Click(object sender, System.EventArgs e)
        {
            UpdateButtons(ConnectType.PC, true);
        }

        private void btnCloud_Click(object sender, System.EventArgs e)
        {
            UpdateButtons(ConnectType.Cloud, true);
        }

        private void ConnectionType_Paint(object sender, PaintEventArgs e)
        {
            // solid color fill
            Graphics graphics = e.Graphics;
            {
                SolidBrush b1 = new SolidBrush(Color.FromArgb(204,204,204));
                // The strip starts one pixel above the buttons' bottom edge: with btnCloud at Y 3
                // and 50 high, it covers rows 52 to 54 across the full control width.
                graphics.FillRectangle(b1, new Rectangle(0, btnCloud.Location.Y+ btnCloud.Size.Height-1, this.Width,3));
                b1.Dispose();
            }
        }

        private void UpdateButtons(ConnectType type, bool notify)
        {
            _selected = type;
            // Exactly one of the three buttons gets the select color; a value outside the three
            // cases leaves the colors as they were, but _selected still takes it.
            switch (type)
            {
                case ConnectType.Cloud:
                    btnCloud.BackColor = _selectColor;
                    btnPC.BackColor = _unselectColor;
                    btnDongle.BackColor = _unselectColor;
                    break;
                case ConnectType.Dongle:
                    btnCloud.BackColor = _unselectColor;
                    btnPC.BackColor = _unselectColor;
                    btnDongle.BackColor = _selectColor;
                    break;
                case ConnectType.PC:
                    btnCloud.BackColor = _unselectColor;
                    btnPC.BackColor = _selectColor;
                    btnDongle.BackColor = _unselectColor;
                    break;
            }

            if (OnConnectTypeChange != null)
            {
                OnConnectTypeChange(type);
            }
        }
    }
}
