/*
 * A bordered UserControl that passes item choices to listeners through ItemClicked; its close
 * handler sends item -1 with null data. Its designer part wires Resize to a handler that repaints
 * only once the control is larger than 86 by 50 pixels.
 */
using System;
using System.Windows.Forms;
using ElreTec.View;

namespace ElreTec.Interfaces
{
    public partial class DropDown : UserControl
    {
        public event MenuDropDown.MenuItemClicked ItemClicked;

        protected void HandleClick(int item, object data)
        {
            // With no listener attached, a click is simply dropped.
            if (ItemClicked != null)
                ItemClicked(item, data);
        }

        public DropDown()
        {
            InitializeComponent();
            SetupDropdown();
        }

        private void SetupDropdown()
        {
            this.SuspendLayout();
            // ligesom  menu
            BorderStyle = BorderStyle.FixedSingle;
            this.Name = "DropDownForm";
            this.ResumeLayout(false);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            HandleClick(-1, null);
        }

        #region: [Fix resize drawing]

        private void DropDown_Resize(object sender, EventArgs e)
        {
            try
            {
                if (this.Height > 50 && this.Width > 86)
                {
                    this.Invalidate();
                }
            }
            catch { }
        }

        #endregion
    }
}
