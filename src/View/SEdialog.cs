using System.Drawing;
using System.Windows.Forms;

namespace ElreTec.View
{
    /// <summary>
    /// The program's message box: a title, a message and OK (DialogResult.OK) with, unless
    /// ShowCancel is turned off, Cancel (DialogResult.Cancel).
    /// </summary>
    public class SEdialog : Form
    {
        private readonly Label _title = new Label();
        private readonly Label _message = new Label();
        private readonly Button _ok = new Button();
        private readonly Button _cancel = new Button();

        public SEdialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            BackColor = Color.White;
            Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ClientSize = new Size(440, 190);

            _title.Font = new Font("Arial", 13F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _title.SetBounds(20, 15, 400, 26);
            _title.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _message.SetBounds(20, 50, 400, 80);
            _message.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _ok.Text = "OK";
            _ok.DialogResult = DialogResult.OK;
            _ok.SetBounds(240, 145, 85, 30);
            _ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _cancel.Text = "Cancel";
            _cancel.DialogResult = DialogResult.Cancel;
            _cancel.SetBounds(335, 145, 85, 30);
            _cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            Controls.AddRange(new Control[] { _title, _message, _ok, _cancel });
            AcceptButton = _ok;
            CancelButton = _cancel;
        }

        public string Title
        {
            get { return _title.Text; }
            set { _title.Text = value; Text = value; }
        }

        public string Message
        {
            get { return _message.Text; }
            set { _message.Text = value; }
        }

        public bool ShowCancel
        {
            get { return _cancel.Visible; }
            set
            {
                _cancel.Visible = value;
                _ok.Left = value ? _cancel.Left - _ok.Width - 10 : _cancel.Left;
                CancelButton = value ? _cancel : _ok;
            }
        }
    }
}
