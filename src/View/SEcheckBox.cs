using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ElreTec.View
{
    /// <summary>
    /// Check box drawn over its BackgroundImage (the empty box): a click toggles Checked, and
    /// every change of Checked, by the user or by code, raises CheckedChanged.
    /// </summary>
    public class SEcheckBox : UserControl
    {
        public delegate void CheckChange(object sender, EventArgs e);
        public event CheckChange CheckedChanged;

        private bool _checked;

        public SEcheckBox()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            BackgroundImageLayout = ImageLayout.Stretch;
            Size = new Size(26, 26);
            Cursor = Cursors.Hand;
        }

        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value)
                    return;
                _checked = value;
                Invalidate();
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Checked = !Checked;
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (BackgroundImage == null)
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Color.Gray, ButtonBorderStyle.Solid);
            if (!_checked)
                return;
            float w = ClientSize.Width, h = ClientSize.Height;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (var pen = new Pen(Enabled ? Color.FromArgb(0, 164, 60) : Color.Gray, Math.Max(2f, h / 8f)))
            {
                e.Graphics.DrawLines(pen, new[] { new PointF(w * 0.2f, h * 0.5f), new PointF(w * 0.42f, h * 0.72f), new PointF(w * 0.8f, h * 0.28f) });
            }
        }
    }
}
