using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElreTec.View
{
    /// <summary>
    /// One entry of the flat side menus (SidemenuDefault, SidemenuFenlario). The owner keeps the
    /// menu item in Tag and marks the selected entry by giving it a BackgroundImage; ButtonImage
    /// is that same picture. A click anywhere on the entry raises OnClicked with the button as
    /// sender.
    /// </summary>
    public class MenuButton : UserControl
    {
        private string _buttonText = "";

        public event EventHandler OnClicked;

        public MenuButton()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.Transparent;
            ForeColor = Color.White;
            Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Size = new Size(270, 22);
            Cursor = Cursors.Hand;
        }

        public Image ButtonImage
        {
            get { return BackgroundImage; }
            set { BackgroundImage = value; }
        }

        public string ButtonText
        {
            get { return _buttonText; }
            set { _buttonText = value ?? ""; Invalidate(); }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            OnClicked?.Invoke(this, e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var text = new Rectangle(30, 0, Math.Max(0, Width - 30), Height);
            TextRenderer.DrawText(e.Graphics, _buttonText, Font, text, Enabled ? ForeColor : Color.Gray,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
