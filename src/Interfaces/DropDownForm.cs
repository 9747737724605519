/*
 * A UserControl with a flat close button and a one-pixel black divider line near its bottom edge,
 * both built in code and placed from the control's current size. The constructor builds them and
 * subscribes to Resize. The resize handler then keeps the button and divider a fixed distance from
 * the bottom and right edges. Pressing the button raises ItemClicked with item -1 and null data.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ElreTec.View;

namespace ElreTec.Interfaces
{
    public partial class DropDownForm : UserControl
    {
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Panel panel1;
        public event MenuDropDown.MenuItemClicked ItemClicked;

        protected void HandleClick(int item, object data)
        {
            // Listeners are optional; with none attached the click is dropped.
            if (ItemClicked != null)
                ItemClicked(item, data);
        }
        private void SetupDropdown()
        {
            this.btnClose = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            //
            // btnClose
            //
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 86 px from the right edge with a 76 px width leaves a 10 px right margin.
            this.btnClose.Location = new System.Drawing.Point(this.Width - 86, this.Height - 50);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(76, 28);
            this.btnClose.TabIndex = 14;
            this.btnClose.Text = "CLOSE X";
            this.btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            //
            // panel1
            //
            this.panel1.BackColor = System.Drawing.Color.Black;
            // A 1 px high black panel, inset 5 px on each side (width minus 10), draws the divider
            // line.
            this.panel1.Location = new System.Drawing.Point(5, this.Height - 62);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(this.Width - 10, 1);
            this.panel1.TabIndex = 13;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.panel1);
            this.Name = "DropDownForm";
            this.ResumeLayout(false);
        }


        private void InitializeComponent()
        {
            this.btnClose = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            //
            // btnClose
            //
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.Location = new System.Drawing.Point(this.Width - 86, this.Height - 50);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(76, 28);
            this.btnClose.TabIndex = 14;
            this.btnClose.Text = "CLOSE X";
            this.btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            //
            // panel1
            //
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(5, this.Height - 62);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(this.Width - 10, 1);
            this.panel1.TabIndex = 13;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.panel1);
            this.Name = "DropDownForm";
            this.Resize += new System.EventHandler(this.DropDownForm_Resize);
            this.ResumeLayout(false);

            SetupDropdown();
        }

        public DropDownForm()
        {
            // Layout uses Width and Height as they are at construction; later sizes are handled by
            // the Resize handler below.
            SetupDropdown();
            this.Resize += new System.EventHandler(this.DropDownForm_Resize);
        }
        private void btnClose_Click(object sender, System.EventArgs e)
        {
              HandleClick(-1, null);
        }

        #region: [Fix resize drawing]

        private void DropDownForm_Resize(object sender, EventArgs e)
        {
            // Any exception during repositioning is swallowed and the previous layout stays.
            try
            {
                // The guard keeps Height - 50 and Width - 86 at 1 or more, so neither control is
                // placed at a negative coordinate.
                if (this.Height > 50 && this.Width > 86)
                {
                    // For a 300 x 200 control the divider goes to (5, 150) with width 290 and the
                    // button to (214, 163).
                    panel1.Location = new System.Drawing.Point(5, this.Height - 50);
                    panel1.Size = new System.Drawing.Size(this.Width - 10, 1);
                    btnClose.Location = new System.Drawing.Point(this.Width - 86, this.Height - 37);
                    this.Invalidate();
                }
            }
            catch { }
        }

        #endregion
    }
}
