using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ElreTec.Interfaces;

namespace ElreTec.View
{
    /// <summary>
    /// A menu header ("MEASUREMENTS", "Show as", "Select device(s)" ...) that opens and closes
    /// what it holds when clicked. It holds one of:
    /// - a list of text items, each with a data object: a click on an enabled, visible item
    ///   selects it and raises OnMenuClick(data, text). The list opens below the header, or,
    ///   with IsPopup, floats below it and closes again after a choice.
    /// - a MenuControl (an Interfaces.DropDown such as Peaks or LaeqSlider) shown below the
    ///   header; its ItemClicked(-1, null) closes the menu, any other ItemClicked is passed on
    ///   as OnMenuClick.
    /// - a MenuPopup form (an Interfaces.PopupMenu such as SelectDevices or DateSelect) shown
    ///   below the header while the menu is open, hosted the same way.
    /// Opening or closing by the user (header click, a popup or drop-down asking to close) raises
    /// OnMenuDropDownChange(this menu, true when now open); OpenMenu and CloseMenu raise nothing.
    /// </summary>
    public partial class MenuDropDown : UserControl
    {
        public delegate void MenuItemClicked(object item, object data);

        public event MenuItemClicked OnMenuClick;
        public event MenuItemClicked OnMenuDropDownChange;

        private class Item : Label
        {
            public object Data;
            public bool Hidden;
        }

        private readonly List<Item> _items = new List<Item>();
        private readonly Panel _content = new Panel();
        private ToolStripDropDown _listPopup;
        private DropDown _menuControl;
        private Form _menuPopup;
        private ToolTip _toolTip;
        private Item _selected;
        private bool _open;
        private bool _mouseOverHeader;
        private bool _resizing;
        private int _headerHeight = 33;
        private string _title = "";
        private string _helpText = "";
        private Font _buttonFont = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
        private Font _selectedFont = new Font("Arial", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
        private Image _buttonImage, _showIcon, _hideIcon;
        private Color _buttonSelectedColor = Color.Black, _buttonUnselectedColor = Color.Black;
        private Color _mouseOverBackColor = Color.FromArgb(224, 224, 224);
        private ContentAlignment _iconAlignment = ContentAlignment.MiddleRight;
        private int _buttonWidth = 200;
        private int _maxHeight = 500;
        private Padding _menuPadding = new Padding(10, 0, 0, 0);
        private bool _headerVisible = true, _buttonFrame, _underline, _highlight, _borderWhenExpanded, _isPopup;

        public MenuDropDown()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            _content.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _content.Visible = false;
            Controls.Add(_content);
            Size = new Size(200, _headerHeight);
        }

        #region Appearance

        public string Title
        {
            get { return _title; }
            set { _title = value ?? ""; Invalidate(); }
        }

        public Font ButtonFont
        {
            get { return _buttonFont; }
            set
            {
                _buttonFont = value;
                _selectedFont = new Font(value, FontStyle.Bold);
                foreach (var item in _items)
                    item.Font = item == _selected ? _selectedFont : _buttonFont;
                UpdateLayout();
            }
        }

        /// <summary>Picture behind the header button.</summary>
        public Image ButtonImage { get { return _buttonImage; } set { _buttonImage = value; Invalidate(); } }
        /// <summary>Header icon while closed.</summary>
        public Image ShowIcon { get { return _showIcon; } set { _showIcon = value; Invalidate(); } }
        /// <summary>Header icon while open.</summary>
        public Image HideIcon { get { return _hideIcon; } set { _hideIcon = value; Invalidate(); } }
        public ContentAlignment IconAlignment { get { return _iconAlignment; } set { _iconAlignment = value; Invalidate(); } }
        /// <summary>Title colour while open.</summary>
        public Color ButtonSelectedColor { get { return _buttonSelectedColor; } set { _buttonSelectedColor = value; Invalidate(); } }
        /// <summary>Title colour while closed.</summary>
        public Color ButtonUnselectedColor { get { return _buttonUnselectedColor; } set { _buttonUnselectedColor = value; Invalidate(); } }
        /// <summary>Back colour of the header and of an item under the mouse, and of the selected item.</summary>
        public Color MouseOverBackColor { get { return _mouseOverBackColor; } set { _mouseOverBackColor = value; Invalidate(); } }
        /// <summary>Width of the clickable header button; the rest of the header row is empty.</summary>
        public int ButtonWidth { get { return _buttonWidth; } set { _buttonWidth = value; Invalidate(); } }
        /// <summary>A frame around the header button.</summary>
        public bool ButtonFrame { get { return _buttonFrame; } set { _buttonFrame = value; Invalidate(); } }
        /// <summary>A line under the whole header row.</summary>
        public bool Underline { get { return _underline; } set { _underline = value; Invalidate(); } }
        /// <summary>Draws attention to the header (a step the user still has to take).</summary>
        public bool Highlight { get { return _highlight; } set { _highlight = value; Invalidate(); } }
        /// <summary>A frame around the whole control while it is open.</summary>
        public bool BorderWhenExpanded { get { return _borderWhenExpanded; } set { _borderWhenExpanded = value; Invalidate(); } }

        public string HelpText
        {
            get { return _helpText; }
            set
            {
                _helpText = value ?? "";
                if (_toolTip == null && _helpText != "")
                    _toolTip = new ToolTip();
                _toolTip?.SetToolTip(this, _helpText);
            }
        }

        public bool HeaderVisible
        {
            get { return _headerVisible; }
            set { _headerVisible = value; UpdateLayout(); }
        }

        /// <summary>Items (or MenuControl) taller than this scroll.</summary>
        public int MaxHeight
        {
            get { return _maxHeight; }
            set { _maxHeight = value; UpdateLayout(); }
        }

        /// <summary>Space around the items and the MenuControl.</summary>
        public Padding MenuPadding
        {
            get { return _menuPadding; }
            set { _menuPadding = value; UpdateLayout(); }
        }

        /// <summary>The item list floats below the header instead of pushing the controls below aside.</summary>
        public bool IsPopup
        {
            get { return _isPopup; }
            set
            {
                if (_isPopup == value)
                    return;
                _isPopup = value;
                if (value)
                {
                    Controls.Remove(_content);
                    _content.Visible = true;
                    _listPopup = new ToolStripDropDown { Padding = Padding.Empty, AutoClose = true };
                    _listPopup.Items.Add(new ToolStripControlHost(_content) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, ControlAlign = ContentAlignment.TopLeft });
                    _listPopup.Closed += (s, e) => { if (_open && _isPopup) ChangeByUser(false); };
                }
                else
                {
                    _listPopup.Items.Clear();
                    _listPopup.Dispose();
                    _listPopup = null;
                    Controls.Add(_content);
                }
                UpdateLayout();
            }
        }

        #endregion

        #region Hosted drop-down and popup

        public DropDown MenuControl
        {
            get { return _menuControl; }
            set
            {
                if (_menuControl != null)
                {
                    _menuControl.ItemClicked -= HostedItemClicked;
                    _menuControl.SizeChanged -= MenuControl_SizeChanged;
                    _content.Controls.Remove(_menuControl);
                }
                _menuControl = value;
                if (value != null)
                {
                    value.Location = new Point(_menuPadding.Left, _menuPadding.Top);
                    value.Width = Math.Max(10, Width - _menuPadding.Horizontal);
                    _content.Controls.Add(value);
                    value.ItemClicked += HostedItemClicked;
                    value.SizeChanged += MenuControl_SizeChanged;
                }
                UpdateLayout();
            }
        }

        public Form MenuPopup
        {
            get { return _menuPopup; }
            set
            {
                if (_menuPopup != null)
                {
                    WatchPopup(_menuPopup, false);
                    _menuPopup.Hide();
                }
                _menuPopup = value;
                if (value != null)
                    WatchPopup(value, true);
                UpdateLayout();
            }
        }

        /// <summary>Lets the popup close the menu; MenuDropDown.Popup.cs watches Interfaces.PopupMenu forms.</summary>
        partial void WatchPopup(Form popup, bool watch);

        private void MenuControl_SizeChanged(object sender, EventArgs e)
        {
            UpdateLayout();
        }

        /// <summary>
        /// ItemClicked of the hosted drop-down or popup: item -1 asks to close the menu, anything
        /// else is one of its own choices.
        /// </summary>
        private void HostedItemClicked(object item, object data)
        {
            if (item is int && (int)item == -1)
            {
                if (_open)
                    ChangeByUser(false);
                return;
            }
            OnMenuClick?.Invoke(item, data);
        }

        private void ShowPopup()
        {
            var below = PointToScreen(new Point(0, _headerVisible ? _headerHeight : 0));
            var mdiClient = _menuPopup.MdiParent?.Controls.OfType<MdiClient>().FirstOrDefault();
            _menuPopup.Location = mdiClient != null ? mdiClient.PointToClient(below) : below;
            _menuPopup.Show();
            _menuPopup.BringToFront();
        }

        #endregion

        #region Items

        public void AddMenuItem(string text, object itemData)
        {
            var item = new Item
            {
                Text = text,
                Data = itemData,
                AutoSize = false,
                Font = _buttonFont,
                TextAlign = ContentAlignment.MiddleLeft,
                BackColor = Color.Transparent,
                Cursor = Cursors.Hand
            };
            item.Click += (s, e) => Choose(item);
            item.MouseEnter += (s, e) => item.BackColor = _mouseOverBackColor;
            item.MouseLeave += (s, e) => item.BackColor = item == _selected ? _mouseOverBackColor : Color.Transparent;
            _items.Add(item);
            _content.Controls.Add(item);
            UpdateLayout();
        }

        public void RemoveAllMenuItems()
        {
            foreach (var item in _items)
            {
                _content.Controls.Remove(item);
                item.Dispose();
            }
            _items.Clear();
            _selected = null;
            UpdateLayout();
        }

        /// <summary>A disabled item is shown greyed and ignores clicks.</summary>
        public void MenuItemEnabled(object itemData, bool enabled)
        {
            foreach (var item in _items.Where(x => Equals(x.Data, itemData)))
                item.Enabled = enabled;
        }

        /// <summary>A hidden item takes no room and cannot be chosen.</summary>
        public void MenuItemVisible(object itemData, bool visible)
        {
            foreach (var item in _items.Where(x => Equals(x.Data, itemData)))
            {
                item.Hidden = !visible;
                if (!visible && item == _selected)
                    Select(null);
            }
            UpdateLayout();
        }

        /// <summary>Chooses the index-th item added, as a click on it does. Other indexes do nothing.</summary>
        public void SelectMenuItem(int index)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<int>(SelectMenuItem), index);
                return;
            }
            if (index >= 0 && index < _items.Count)
                Choose(_items[index]);
        }

        /// <summary>Chooses the item holding itemData, as a click on it does.</summary>
        public void SelectMenuItem(object itemData)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<object>(SelectMenuItem), itemData);
                return;
            }
            var item = _items.FirstOrDefault(x => Equals(x.Data, itemData));
            if (item != null)
                Choose(item);
        }

        /// <summary>
        /// Goes to the item holding itemData, as the side menus' JumpTo does: opens the menu and
        /// chooses the item as a click on it does. A menu that lacks it, or holds it disabled or
        /// hidden, does nothing.
        /// </summary>
        public void JumpTo(object itemData)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<object>(JumpTo), itemData);
                return;
            }
            var item = _items.FirstOrDefault(x => Equals(x.Data, itemData) && x.Enabled && !x.Hidden);
            if (item == null)
                return;
            if (!_isPopup)
                SetOpen(true);
            Choose(item);
        }

        public void ClearSelection()
        {
            Select(null);
        }

        private void Choose(Item item)
        {
            if (!item.Enabled || item.Hidden)
                return;
            Select(item);
            if (_isPopup && _open)
                ChangeByUser(false);
            OnMenuClick?.Invoke(item.Data, item.Text);
        }

        private void Select(Item item)
        {
            if (_selected != null)
            {
                _selected.Font = _buttonFont;
                _selected.BackColor = Color.Transparent;
            }
            _selected = item;
            if (item != null)
            {
                item.Font = _selectedFont;
                item.BackColor = _mouseOverBackColor;
            }
        }

        #endregion

        #region Open and close

        public void OpenMenu()
        {
            SetOpen(true);
        }

        public void CloseMenu()
        {
            SetOpen(false);
        }

        private void ChangeByUser(bool open)
        {
            SetOpen(open);
            OnMenuDropDownChange?.Invoke(this, open);
        }

        private void SetOpen(bool open)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<bool>(SetOpen), open);
                return;
            }
            if (_open == open)
                return;
            _open = open;
            UpdateLayout();
            if (_menuPopup != null)
            {
                if (open)
                    ShowPopup();
                else
                    _menuPopup.Hide();
            }
            else if (_isPopup)
            {
                if (open)
                    _listPopup.Show(PointToScreen(new Point(0, _headerVisible ? _headerHeight : 0)));
                else
                    _listPopup.Close();
            }
            Invalidate();
        }

        /// <summary>
        /// Stacks the visible items, sizes the item area (at most MaxHeight) and sets the control's
        /// height: the header, plus the item area or MenuControl while open and shown in place.
        /// </summary>
        private void UpdateLayout()
        {
            int width = _isPopup ? Math.Max(_buttonWidth, 100) : Width;
            int y = _menuPadding.Top;
            int itemHeight = _buttonFont.Height + 12;
            foreach (var item in _items)
            {
                item.Visible = !item.Hidden;
                if (item.Hidden)
                    continue;
                item.Padding = new Padding(_menuPadding.Left, 0, _menuPadding.Right, 0);
                item.SetBounds(0, y, width, itemHeight);
                item.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                y += itemHeight;
            }
            if (_menuControl != null)
                y = _menuPadding.Top + _menuControl.Height;
            y += _menuPadding.Bottom;

            int header = _headerVisible ? _headerHeight : 0;
            int contentHeight = Math.Max(0, Math.Min(y, _maxHeight - header));
            bool inPlace = !_isPopup && _menuPopup == null;
            _resizing = true;
            try
            {
                _content.AutoScroll = y > contentHeight;
                if (_isPopup)
                {
                    _content.BackColor = BackColor.A == 255 ? BackColor : Color.White;
                    _content.Size = new Size(width, contentHeight);
                    _listPopup.Items[0].Size = _content.Size;
                }
                else
                {
                    _content.SetBounds(0, header, width, contentHeight);
                    _content.Visible = inPlace && _open;
                }
                Height = header + (inPlace && _open ? contentHeight : 0);
            }
            finally
            {
                _resizing = false;
            }
            Invalidate();
        }

        /// <summary>While closed, the height a designer or layout gives the control is the header's.</summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (!_resizing && !_open && _headerVisible && height > 0 && (specified & BoundsSpecified.Height) != 0)
                _headerHeight = height;
            base.SetBoundsCore(x, y, width, height, specified);
        }

        #endregion

        #region Header

        private Rectangle ButtonBounds
        {
            get { return new Rectangle(0, 0, Math.Min(_buttonWidth > 0 ? _buttonWidth : Width, Width), _headerHeight); }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            bool over = _headerVisible && ButtonBounds.Contains(e.Location);
            if (over != _mouseOverHeader)
            {
                _mouseOverHeader = over;
                Cursor = over ? Cursors.Hand : Cursors.Default;
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _mouseOverHeader = false;
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (_headerVisible && ButtonBounds.Contains(e.Location))
                ChangeByUser(!_open);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            if (_borderWhenExpanded && _open)
                ControlPaint.DrawBorder(g, ClientRectangle, Color.Gray, ButtonBorderStyle.Solid);
            if (!_headerVisible)
                return;

            var button = ButtonBounds;
            if (_mouseOverHeader && Enabled)
                using (var b = new SolidBrush(_mouseOverBackColor))
                    g.FillRectangle(b, button);
            if (_buttonImage != null)
                g.DrawImage(_buttonImage, button);

            var text = Rectangle.Inflate(button, -8, 0);
            var icon = _open ? _hideIcon : _showIcon;
            if (icon != null)
            {
                int size = Math.Min(Math.Min(icon.Height, icon.Width), _headerHeight - 4);
                int x;
                switch (_iconAlignment)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        x = button.Left + 6;
                        text = Rectangle.FromLTRB(x + size + 8, text.Top, text.Right, text.Bottom);
                        break;
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        x = button.Left + (button.Width - size) / 2;
                        break;
                    default:
                        x = button.Right - size - 6;
                        text = Rectangle.FromLTRB(text.Left, text.Top, x - 4, text.Bottom);
                        break;
                }
                g.DrawImage(icon, new Rectangle(x, (_headerHeight - size) / 2, size, size));
            }
            var color = Enabled ? (_open ? _buttonSelectedColor : _buttonUnselectedColor) : Color.Gray;
            TextRenderer.DrawText(g, _title, _buttonFont, text, color,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);

            if (_buttonFrame)
                ControlPaint.DrawBorder(g, button, color, ButtonBorderStyle.Solid);
            if (_highlight)
                using (var pen = new Pen(Color.Orange, 2))
                    g.DrawRectangle(pen, button.X + 1, button.Y + 1, button.Width - 2, button.Height - 2);
            if (_underline)
                using (var pen = new Pen(ForeColor))
                    g.DrawLine(pen, 0, _headerHeight - 1, Width, _headerHeight - 1);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }

        #endregion
    }
}
