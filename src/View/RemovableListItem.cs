/*
 * A list row with a text button and a delete button that passes the attached ListItem object to
 * its subscribers. A single click on the text raises OnItemClicked with count 1 and a double click
 * raises it with count 2. The delete button raises OnDeleteItem, leaving removal of the row to the
 * subscriber. Mouse enter, move and leave over the text button are raised again as the row's own
 * mouse events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElreTec.View
{
    public class RemovableListItem : UserControl
    {
        public delegate void DeleteItem(object item);
        public event DeleteItem OnDeleteItem;

        public delegate void ItemClicked(object item, int count);
        public event ItemClicked OnItemClicked;

        private IContainer components;
        private NoFlickerTableLayout noFlickerTableLayout1;
        private Button btnDelete;
        private DoubleClickButton btnText;

        /// <summary>
        /// Starts as a fresh object, so events carry a non-null item until ListItem is set to null.
        /// </summary>
        private object _listItem = new object();
        public object ListItem
        {
            get
            {
                return _listItem;
            }
            set
            {
                _listItem = value;
            }
        }

        public string ItemText
        {
            get
            {
                return btnText.Text;
            }
            set
            {
                btnText.Text = value;
            }
        }

        public RemovableListItem()
        {
            InitializeComponent();
            // Click and DoubleClick are wired here, outside the designer code, to the same
            // OnItemClicked event with different counts.
            btnText.DoubleClick += new EventHandler(btnText_DoubleClick);
            btnText.Click += new EventHandler(btnText_Click);
        }

        private void btnText_Click(object sender, EventArgs e)
        {
            // With no subscriber the click is ignored.
            if (OnItemClicked != null)
            {
                this.OnItemClicked(_listItem, 1);
            }
        }

        private void btnText_DoubleClick(object sender, EventArgs e)
        {
            if (OnItemClicked != null)
            {
                this.OnItemClicked(_listItem, 2);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (OnDeleteItem != null)
            {
                this.OnDeleteItem(_listItem);
            }
        }

        /// <summary>
        /// The text button fills the row, so forwarding lets subscribers to the row's MouseEnter,
        /// MouseMove and MouseLeave see pointer activity over it.
        /// </summary>
        private void btnText_MouseEnter(object sender, EventArgs e)
        {
            base.OnMouseEnter(e);
        }

        private void btnText_MouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(e);
        }

        private void btnText_MouseLeave(object sender, EventArgs e)
        {
            base.OnMouseLeave(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.noFlickerTableLayout1 = new NoFlickerTableLayout();
            this.btnDelete = new Button();
            this.btnText = new DoubleClickButton();
            this.noFlickerTableLayout1.SuspendLayout();
            this.SuspendLayout();
            // 
            // noFlickerTableLayout1
            // 
            this.noFlickerTableLayout1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.noFlickerTableLayout1.ColumnCount = 2;
            this.noFlickerTableLayout1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.noFlickerTableLayout1.ColumnStyles.Add(new ColumnStyle());
            this.noFlickerTableLayout1.Controls.Add(this.btnDelete, 1, 0);
            this.noFlickerTableLayout1.Controls.Add(this.btnText, 0, 0);
            this.noFlickerTableLayout1.Location = new Point(4, 5);
            this.noFlickerTableLayout1.Margin = new Padding(4, 5, 4, 5);
            this.noFlickerTableLayout1.Name = "noFlickerTableLayout1";
            this.noFlickerTableLayout1.RowCount = 1;
            this.noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.noFlickerTableLayout1.Size = new Size(300, 42);
            this.noFlickerTableLayout1.TabIndex = 0;
            // 
            // btnDelete
            // 
            this.btnDelete.BackgroundImage = Properties.Resources.remove_icon;
            this.btnDelete.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnDelete.FlatAppearance.BorderSize = 0;
            this.btnDelete.FlatStyle = FlatStyle.Flat;
            this.btnDelete.Location = new Point(275, 5);
            this.btnDelete.Margin = new Padding(4, 5, 4, 5);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(21, 22);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // btnText
            // 
            this.btnText.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnText.FlatAppearance.BorderSize = 0;
            this.btnText.FlatStyle = FlatStyle.Flat;
            this.btnText.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnText.Location = new Point(0, 0);
            this.btnText.Margin = new Padding(0);
            this.btnText.Name = "btnText";
            this.btnText.Size = new Size(271, 42);
            this.btnText.TabIndex = 2;
            this.btnText.Text = "-";
            this.btnText.UseVisualStyleBackColor = true;
            this.btnText.MouseEnter += new EventHandler(this.btnText_MouseEnter);
            this.btnText.MouseLeave += new EventHandler(this.btnText_MouseLeave);
            this.btnText.MouseMove += new MouseEventHandler(this.btnText_MouseMove);
            // 
            // RemovableListItem
            // 
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.WhiteSmoke;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.noFlickerTableLayout1);
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "RemovableListItem";
            this.Size = new Size(309, 49);
            this.noFlickerTableLayout1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
