namespace ElreTec.View
{
    partial class ConnectionType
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
            this.components = new System.ComponentModel.Container();
            this.btnDongle = new System.Windows.Forms.Button();
            this.btnCloud = new System.Windows.Forms.Button();
            this.btnPC = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // btnDongle
            // 
            this.btnDongle.BackColor = System.Drawing.Color.White;
            this.btnDongle.BackgroundImage = global::ElreTec.Properties.Resources.amber;
            this.btnDongle.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDongle.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnDongle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDongle.Location = new System.Drawing.Point(168, 3);
            this.btnDongle.Name = "btnDongle";
            this.btnDongle.Size = new System.Drawing.Size(80, 50);
            this.btnDongle.TabIndex = 2;
            this.toolTip1.SetToolTip(this.btnDongle, "This device will connect to the software using the red dongles");
            this.btnDongle.UseVisualStyleBackColor = false;
            this.btnDongle.Click += new System.EventHandler(this.button3_Click);
            // 
            // btnCloud
            // 
            this.btnCloud.BackColor = System.Drawing.Color.White;
            this.btnCloud.BackgroundImage = global::ElreTec.Properties.Resources.cloud;
            this.btnCloud.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCloud.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnCloud.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCloud.Location = new System.Drawing.Point(89, 3);
            this.btnCloud.Name = "btnCloud";
            this.btnCloud.Size = new System.Drawing.Size(80, 50);
            this.btnCloud.TabIndex = 1;
            this.toolTip1.SetToolTip(this.btnCloud, "This device will connect to the software using the AlnoTor Gateway and cloud");
            this.btnCloud.UseVisualStyleBackColor = false;
            this.btnCloud.Click += new System.EventHandler(this.btnCloud_Click);
            // 
            // btnPC
            // 
            this.btnPC.BackColor = System.Drawing.Color.White;
            this.btnPC.BackgroundImage = global::ElreTec.Properties.Resources.computer;
            this.btnPC.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnPC.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnPC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPC.Location = new System.Drawing.Point(10, 3);
            this.btnPC.Name = "btnPC";
            this.btnPC.Size = new System.Drawing.Size(80, 50);
            this.btnPC.TabIndex = 0;
            this.toolTip1.SetToolTip(this.btnPC, "This device will connect to the PC via USB only");
            this.btnPC.UseVisualStyleBackColor = false;
            this.btnPC.Click += new System.EventHandler(this.btnPC_Click);
            // 
            // ConnectionType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btnDongle);
            this.Controls.Add(this.btnCloud);
            this.Controls.Add(this.btnPC);
            this.Name = "ConnectionType";
            this.Size = new System.Drawing.Size(310, 62);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ConnectionType_Paint);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnPC;
        private System.Windows.Forms.Button btnCloud;
        private System.Windows.Forms.Button btnDongle;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
