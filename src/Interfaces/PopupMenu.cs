/*
 * A borderless, topmost popup form that passes choices to listeners through ItemClicked and
 * signals dismissal as item -1 with null data. Both its close button and the loss of activation
 * raise that signal. Each constructor builds the designer layout, may add a close button and a top
 * divider line, and sets the application's main form as MDI parent. Painting draws a one-pixel
 * black frame, and resizing requests a repaint so the frame follows the new size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElreTec.Interfaces {
	/// <summary>
	/// This is just a control behaving as a popup window.
	/// It can be used whenever you need to show an additional window or dropdownmenu, when clicking a button.
	/// 
	/// Ownership is taken of the mainform, so clicking elsewhere in the application will make it disappaear.
	/// </summary>
	public partial class PopupMenu : Form {

        #region: [Event handlers]

        public event View.MenuDropDown.MenuItemClicked ItemClicked;

        protected void HandleClick(int item, object data)
        {
            if (ItemClicked != null)
                ItemClicked(item, data);
        }

        #endregion

        public PopupMenu() {
        
			InitializeComponent();
			SetupDropdown();

			MdiParent = Program.MainForm;

			Deactivate += PopupMenu_Deactivate;	// Close popup, when focus is lost.
        }

        /// <summary>
        /// Passing true skips SetupDropdown, so btnClose and panelTop stay null unless
        /// SetupDropdown is called later.
        /// </summary>
        public PopupMenu(bool empty)
        {
            // Almost empty popup menu
            InitializeComponent();
            if (!empty)
            {
                SetupDropdown();
            }

            MdiParent = Program.MainForm;

            Deactivate += PopupMenu_Deactivate;	// Close popup, when focus is lost.
        }

        /// <summary>
        /// Closes the popup when focus is lost.
        /// </summary>
        private void PopupMenu_Deactivate(object sender, EventArgs e)
        {
          // Losing activation is reported the same way as the close button.
          HandleClick(-1, null);
        }

        #region: [LEGACY INTERFACE CONTROLLS BELOW]

        private void btnClose_Click(object sender, EventArgs e)
        {
          HandleClick(-1, null);
        }

		#endregion
        
        #region: [Dropdown setup]

     protected void SetupDropdown()
        {
            btnClose = new Button();
            panel1 = new Panel();
            panelTop = new Panel();
            this.SuspendLayout();
            // 
            // btnClose
            //
            btnClose.FlatAppearance.BorderSize = 0;
            btnClose.FlatAppearance.MouseDownBackColor = Color.Silver;
            btnClose.FlatAppearance.MouseOverBackColor = Color.FromArgb(224, 224, 224);
            btnClose.FlatStyle = FlatStyle.Flat;
            btnClose.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            // The button is placed from the width at setup time and is not moved on resize; with
            // the designer's 284 px width the 20 px button sits at x 254, which leaves a 10 px
            // right margin.
            btnClose.Location = new Point(Width - 30, 10);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(20, 20);
            btnClose.TabIndex = 1;
            btnClose.Text = "";
            btnClose.TextAlign = ContentAlignment.MiddleRight;
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += new EventHandler(this.btnClose_Click);
            // The button shows a stretched image resource instead of text.
            btnClose.BackgroundImage = Properties.Resources._14x14_luk_aktiv;
            btnClose.BackgroundImageLayout = ImageLayout.Stretch;
            // 
            // panelTop
            //
            panelTop.BackColor = Color.Black;
            // The divider is 1 px high at y 35, just below the close button's bottom edge at 30,
            // and is inset 5 px on each side.
            panelTop.Location = new Point(5, 35);
            panelTop.Name = "panelTop";
            panelTop.Size = new System.Drawing.Size(this.Width - 10, 1);
            panelTop.TabIndex = 3;
            // 
            // PopupMenu
            // 
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.panelTop);
            this.Name = "DropDownForm";
            this.ResumeLayout(false);
     }
        private void PopupMenu_FormClosing(object sender, FormClosingEventArgs e)
        {
            
        }

        #region: [Fix resize drawing]

        private void PopupMenu_Resize(object sender, EventArgs e)
        {
            try
            {
                // Below 51 px high or 87 px wide no repaint is requested.
                if (this.Height > 50 && this.Width > 86)
                {
                    this.Invalidate();
                }
            }
            catch { }
        }

        #endregion

        #region: [Fix border]

        private void PopupMenu_Paint(object sender, PaintEventArgs e)
        {
            Pen pen = new Pen(Color.Black, 1);
            // DrawRectangle with width w covers w + 1 pixels, so Width - 1 and Height - 1 keep the
            // frame on the last visible column and row.
            e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            // A new pen is made on every paint, so it is disposed right after drawing.
            pen.Dispose();
        }

        #endregion

        #endregion

    }
}
