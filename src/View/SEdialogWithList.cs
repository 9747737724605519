using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ElreTec.View
{
    /// <summary>
    /// SEdialog with a list to pick from: after OK, SelectedItem is the chosen entry of
    /// ListSource (the first one unless the user picks another). A double click picks and closes.
    /// </summary>
    public class SEdialogWithList : SEdialog
    {
        private readonly ListBox _list = new ListBox();
        private List<string> _source = new List<string>();

        public SEdialogWithList()
        {
            ClientSize = new Size(440, 360);
            _list.SetBounds(20, 135, 400, 170);
            _list.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _list.DoubleClick += (s, e) =>
            {
                if (_list.SelectedItem != null)
                    DialogResult = DialogResult.OK;
            };
            Controls.Add(_list);
        }

        public List<string> ListSource
        {
            get { return _source; }
            set
            {
                _source = value ?? new List<string>();
                _list.Items.Clear();
                _list.Items.AddRange(_source.ToArray());
                if (_list.Items.Count > 0)
                    _list.SelectedIndex = 0;
            }
        }

        public string SelectedItem
        {
            get { return _list.SelectedItem as string; }
        }
    }
}
