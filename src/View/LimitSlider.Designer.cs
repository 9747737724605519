namespace ElreTec.View
{
    partial class LimitSlider
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnGreenLevel = new System.Windows.Forms.Button();
            this.btnYellowLevel = new System.Windows.Forms.Button();
            this.btnRedLevel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblRed = new System.Windows.Forms.Label();
            this.lblYellow = new System.Windows.Forms.Label();
            this.lblGreen = new System.Windows.Forms.Label();
            this.pnlUpperLimit = new ElreTec.View.NoFlickerPanel();
            this.pnlLowerLimit = new ElreTec.View.NoFlickerPanel();
            this.pnlRed = new ElreTec.View.NoFlickerPanel();
            this.pnlYellow = new ElreTec.View.NoFlickerPanel();
            this.pnlGreen = new ElreTec.View.NoFlickerPanel();
            this.pnlBelow = new ElreTec.View.NoFlickerPanel();
            this.SuspendLayout();
            // 
            // btnGreenLevel
            // 
            this.btnGreenLevel.BackColor = System.Drawing.Color.Transparent;
            this.btnGreenLevel.BackgroundImage = global::ElreTec.Properties.Resources.slider_green;
            this.btnGreenLevel.FlatAppearance.BorderSize = 0;
            this.btnGreenLevel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnGreenLevel.Location = new System.Drawing.Point(188, 0);
            this.btnGreenLevel.Name = "btnGreenLevel";
            this.btnGreenLevel.Size = new System.Drawing.Size(14, 22);
            this.btnGreenLevel.TabIndex = 0;
            this.btnGreenLevel.UseVisualStyleBackColor = false;
            this.btnGreenLevel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnGreenLevel_MouseDown);
            this.btnGreenLevel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnGreenLevel_MouseMove);
            this.btnGreenLevel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnGreenLevel_MouseUp);
            // 
            // btnYellowLevel
            // 
            this.btnYellowLevel.BackColor = System.Drawing.Color.Transparent;
            this.btnYellowLevel.BackgroundImage = global::ElreTec.Properties.Resources.slider_yellow;
            this.btnYellowLevel.FlatAppearance.BorderSize = 0;
            this.btnYellowLevel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnYellowLevel.Location = new System.Drawing.Point(349, 0);
            this.btnYellowLevel.Name = "btnYellowLevel";
            this.btnYellowLevel.Size = new System.Drawing.Size(14, 22);
            this.btnYellowLevel.TabIndex = 5;
            this.btnYellowLevel.UseVisualStyleBackColor = false;
            this.btnYellowLevel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnGreenLevel_MouseDown);
            this.btnYellowLevel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnGreenLevel_MouseMove);
            this.btnYellowLevel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnGreenLevel_MouseUp);
            // 
            // btnRedLevel
            // 
            this.btnRedLevel.BackColor = System.Drawing.Color.Transparent;
            this.btnRedLevel.BackgroundImage = global::ElreTec.Properties.Resources.slider_red;
            this.btnRedLevel.FlatAppearance.BorderSize = 0;
            this.btnRedLevel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRedLevel.Location = new System.Drawing.Point(511, 0);
            this.btnRedLevel.Name = "btnRedLevel";
            this.btnRedLevel.Size = new System.Drawing.Size(14, 22);
            this.btnRedLevel.TabIndex = 6;
            this.btnRedLevel.UseVisualStyleBackColor = false;
            this.btnRedLevel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnGreenLevel_MouseDown);
            this.btnRedLevel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnGreenLevel_MouseMove);
            this.btnRedLevel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnGreenLevel_MouseUp);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Gray;
            this.label1.Location = new System.Drawing.Point(3, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(26, 18);
            this.label1.TabIndex = 7;
            this.label1.Text = "20";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Gray;
            this.label2.Location = new System.Drawing.Point(736, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 18);
            this.label2.TabIndex = 8;
            this.label2.Text = "120 dB";
            // 
            // lblRed
            // 
            this.lblRed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRed.AutoSize = true;
            this.lblRed.BackColor = System.Drawing.Color.Transparent;
            this.lblRed.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRed.ForeColor = System.Drawing.Color.Black;
            this.lblRed.Location = new System.Drawing.Point(514, 26);
            this.lblRed.Name = "lblRed";
            this.lblRed.Size = new System.Drawing.Size(13, 18);
            this.lblRed.TabIndex = 11;
            this.lblRed.Text = "-";
            this.lblRed.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblYellow
            // 
            this.lblYellow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblYellow.AutoSize = true;
            this.lblYellow.BackColor = System.Drawing.Color.Transparent;
            this.lblYellow.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblYellow.ForeColor = System.Drawing.Color.Black;
            this.lblYellow.Location = new System.Drawing.Point(352, 25);
            this.lblYellow.Name = "lblYellow";
            this.lblYellow.Size = new System.Drawing.Size(13, 18);
            this.lblYellow.TabIndex = 12;
            this.lblYellow.Text = "-";
            this.lblYellow.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblGreen
            // 
            this.lblGreen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblGreen.AutoSize = true;
            this.lblGreen.BackColor = System.Drawing.Color.Transparent;
            this.lblGreen.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGreen.ForeColor = System.Drawing.Color.Black;
            this.lblGreen.Location = new System.Drawing.Point(190, 26);
            this.lblGreen.Name = "lblGreen";
            this.lblGreen.Size = new System.Drawing.Size(13, 18);
            this.lblGreen.TabIndex = 13;
            this.lblGreen.Text = "-";
            this.lblGreen.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlUpperLimit
            // 
            this.pnlUpperLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlUpperLimit.BackColor = System.Drawing.Color.Maroon;
            this.pnlUpperLimit.Location = new System.Drawing.Point(765, 5);
            this.pnlUpperLimit.Name = "pnlUpperLimit";
            this.pnlUpperLimit.Size = new System.Drawing.Size(3, 13);
            this.pnlUpperLimit.TabIndex = 10;
            // 
            // pnlLowerLimit
            // 
            this.pnlLowerLimit.BackColor = System.Drawing.Color.Silver;
            this.pnlLowerLimit.Location = new System.Drawing.Point(8, 5);
            this.pnlLowerLimit.Name = "pnlLowerLimit";
            this.pnlLowerLimit.Size = new System.Drawing.Size(3, 13);
            this.pnlLowerLimit.TabIndex = 9;
            // 
            // pnlRed
            // 
            this.pnlRed.BackgroundImage = global::ElreTec.Properties.Resources.bar_red;
            this.pnlRed.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlRed.Location = new System.Drawing.Point(525, 8);
            this.pnlRed.Name = "pnlRed";
            this.pnlRed.Size = new System.Drawing.Size(270, 6);
            this.pnlRed.TabIndex = 6;
            // 
            // pnlYellow
            // 
            this.pnlYellow.BackgroundImage = global::ElreTec.Properties.Resources.bar_yellow;
            this.pnlYellow.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlYellow.Location = new System.Drawing.Point(363, 8);
            this.pnlYellow.Name = "pnlYellow";
            this.pnlYellow.Size = new System.Drawing.Size(151, 6);
            this.pnlYellow.TabIndex = 5;
            // 
            // pnlGreen
            // 
            this.pnlGreen.BackgroundImage = global::ElreTec.Properties.Resources.bar_green;
            this.pnlGreen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlGreen.Location = new System.Drawing.Point(201, 8);
            this.pnlGreen.Name = "pnlGreen";
            this.pnlGreen.Size = new System.Drawing.Size(151, 6);
            this.pnlGreen.TabIndex = 4;
            // 
            // pnlBelow
            // 
            this.pnlBelow.BackgroundImage = global::ElreTec.Properties.Resources.bar_gray;
            this.pnlBelow.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlBelow.Location = new System.Drawing.Point(0, 8);
            this.pnlBelow.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.pnlBelow.Name = "pnlBelow";
            this.pnlBelow.Size = new System.Drawing.Size(188, 6);
            this.pnlBelow.TabIndex = 3;
            // 
            // LimitSlider
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::ElreTec.Properties.Resources.limit_back;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.lblGreen);
            this.Controls.Add(this.lblYellow);
            this.Controls.Add(this.lblRed);
            this.Controls.Add(this.btnRedLevel);
            this.Controls.Add(this.btnYellowLevel);
            this.Controls.Add(this.btnGreenLevel);
            this.Controls.Add(this.pnlUpperLimit);
            this.Controls.Add(this.pnlLowerLimit);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pnlRed);
            this.Controls.Add(this.pnlYellow);
            this.Controls.Add(this.pnlGreen);
            this.Controls.Add(this.pnlBelow);
            this.DoubleBuffered = true;
            this.Name = "LimitSlider";
            this.Size = new System.Drawing.Size(796, 47);
            this.Load += new System.EventHandler(this.LimitSlider_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.LimitSlider_Paint);
            this.MouseLeave += new System.EventHandler(this.LimitSlider_MouseLeave);
            this.Resize += new System.EventHandler(this.LimitSlider_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnGreenLevel;
        private NoFlickerPanel pnlBelow;
        private NoFlickerPanel pnlGreen;
        private System.Windows.Forms.Button btnYellowLevel;
        private NoFlickerPanel pnlYellow;
        private System.Windows.Forms.Button btnRedLevel;
        private NoFlickerPanel pnlRed;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private NoFlickerPanel pnlLowerLimit;
        private NoFlickerPanel pnlUpperLimit;
        private System.Windows.Forms.Label lblRed;
        private System.Windows.Forms.Label lblYellow;
        private System.Windows.Forms.Label lblGreen;
    }
}
