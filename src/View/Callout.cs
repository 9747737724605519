using System.Drawing;
using System.Windows.Forms;

namespace ElreTec.View
{
    /// <summary>
    /// Help balloon: a small borderless window the caller places (screen coordinates), shows and
    /// hides next to what it explains. It holds a text and an optional picture (e.g. signal
    /// strength) and does not take the focus from the window below.
    /// </summary>
    public class Callout : Form
    {
        private readonly Label _text = new Label();
        private readonly PictureBox _image = new PictureBox();

        public Callout()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = Color.FromArgb(255, 255, 225);
            Size = new Size(200, 150);
            Padding = new Padding(1);

            _image.SizeMode = PictureBoxSizeMode.Zoom;
            _image.Dock = DockStyle.Top;
            _image.Height = 26;
            _image.Visible = false;
            _text.Dock = DockStyle.Fill;
            _text.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _text.Padding = new Padding(6);
            Controls.Add(_text);
            Controls.Add(_image);
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        public void SetText(string text)
        {
            _text.Text = text;
        }

        public void SetImage(Image image)
        {
            _image.Image = image;
            _image.Visible = image != null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Color.Gray, ButtonBorderStyle.Solid);
        }
    }
}
