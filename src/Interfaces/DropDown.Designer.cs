namespace ElreTec.Interfaces
{
    partial class DropDown
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DropDown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DropDown";
            this.Size = new System.Drawing.Size(397, 167);
            this.Resize += new System.EventHandler(this.DropDown_Resize);
            this.ResumeLayout(false);
        }
    }
}
