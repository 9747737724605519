using System.Drawing;
using System.Windows.Forms;
using ElreTec.Controller.UsbSockets;
using ElreTec.Properties;

namespace ElreTec.View
{
    /// <summary>
    /// Top bar of the borderless main window: dragging it raises OnMoveEvent (the window moves
    /// itself), and its minimise, maximise and close buttons raise OnButtonEvent.
    /// </summary>
    public class Header : UserControl
    {
        public enum ButtonClick
        {
            Close,
            Maximize,
            Minimize,
            Overview,
            LightSettings,
            Advanced,
            Help
        }

        public delegate void MoveEvent(MouseEventArgs e);
        public delegate void ButtonEvent(ButtonClick e);

        public event MoveEvent OnMoveEvent;
        public event ButtonEvent OnButtonEvent;

        private MeterSocket _meterSocket;
        private FileSocket _fileSocket;

        public Header()
        {
            BackgroundImage = Resources._20x86_top_baggrund;
            BackgroundImageLayout = ImageLayout.Stretch;
            Size = new Size(1366, 112);
            AddButton(ButtonClick.Close, Resources._14x14_luk_pasiv, Resources._14x14_luk_aktiv, 30);
            AddButton(ButtonClick.Maximize, Resources._14x14_stak_pasiv, Resources._14x14_stak_aktiv, 60);
            AddButton(ButtonClick.Minimize, Resources._14x14_minimer_pasiv, Resources._14x14_minimer_aktiv, 90);
        }

        /// <summary>The meter's socket, for what the bar shows of the connected meter.</summary>
        public void meterSocket(MeterSocket socket)
        {
            _meterSocket = socket;
        }

        /// <summary>The meter's file socket.</summary>
        public void fileSocket(FileSocket socket)
        {
            _fileSocket = socket;
        }

        /// <summary>A 20x20 flat button fromRight pixels from the right edge, lit while the mouse is on it.</summary>
        private void AddButton(ButtonClick click, Image image, Image mouseOver, int fromRight)
        {
            var button = new Button
            {
                FlatStyle = FlatStyle.Flat,
                BackgroundImage = image,
                BackgroundImageLayout = ImageLayout.Stretch,
                BackColor = Color.Transparent,
                Size = new Size(20, 20),
                Location = new Point(Width - fromRight, 10),
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                TabStop = false
            };
            button.FlatAppearance.BorderSize = 0;
            button.MouseEnter += (s, e) => button.BackgroundImage = mouseOver;
            button.MouseLeave += (s, e) => button.BackgroundImage = image;
            button.Click += (s, e) => OnButtonEvent?.Invoke(click);
            Controls.Add(button);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
                OnMoveEvent?.Invoke(e);
        }
    }
}
