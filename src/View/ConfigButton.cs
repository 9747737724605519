using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElreTec.View
{
    /// <summary>
    /// Image button with a caption ("Configure", "Activated", "Start Test" ...). The picture
    /// fills the button and the Title is centred on it in ForeColor; it raises Click like a
    /// Button and is greyed out while disabled.
    /// </summary>
    public class ConfigButton : UserControl
    {
        private Image _buttonImage;
        private string _title = "";

        public ConfigButton()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Size = new Size(192, 40);
            Cursor = Cursors.Hand;
        }

        public Image ButtonImage
        {
            get { return _buttonImage; }
            set { _buttonImage = value; Invalidate(); }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value ?? ""; Invalidate(); }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_buttonImage != null)
                e.Graphics.DrawImage(_buttonImage, ClientRectangle);
            else
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, ForeColor, ButtonBorderStyle.Solid);
            TextRenderer.DrawText(e.Graphics, _title, Font, ClientRectangle, Enabled ? ForeColor : Color.Gray,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
