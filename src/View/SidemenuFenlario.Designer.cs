namespace ElreTec.View
{
    partial class SidemenuFenlario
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
            this.noFlickerTableLayout1 = new ElreTec.View.NoFlickerTableLayout();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.menuButton7 = new ElreTec.View.MenuButton();
            this.menuButton8 = new ElreTec.View.MenuButton();
            this.mbtnUserManual = new ElreTec.View.MenuButton();
            this.lblDisplay = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.menuButton1 = new ElreTec.View.MenuButton();
            this.menuButton2 = new ElreTec.View.MenuButton();
            this.menuButton3 = new ElreTec.View.MenuButton();
            this.btnNoisy = new System.Windows.Forms.Button();
            this.btnNormal = new System.Windows.Forms.Button();
            this.btnQuiet = new System.Windows.Forms.Button();
            this.noFlickerTableLayout2 = new ElreTec.View.NoFlickerTableLayout();
            this.label1 = new System.Windows.Forms.Label();
            this.btnQuickHelp = new System.Windows.Forms.Button();
            this.mtbnAbout = new ElreTec.View.MenuButton();
            this.button1 = new System.Windows.Forms.Button();
            this.noFlickerTableLayout1.SuspendLayout();
            this.noFlickerTableLayout2.SuspendLayout();
            this.SuspendLayout();
            // 
            // noFlickerTableLayout1
            // 
            this.noFlickerTableLayout1.ColumnCount = 1;
            this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.noFlickerTableLayout1.Controls.Add(this.panel2, 0, 5);
            this.noFlickerTableLayout1.Controls.Add(this.label2, 0, 6);
            this.noFlickerTableLayout1.Controls.Add(this.panel5, 0, 16);
            this.noFlickerTableLayout1.Controls.Add(this.menuButton7, 0, 7);
            this.noFlickerTableLayout1.Controls.Add(this.menuButton8, 0, 8);
            this.noFlickerTableLayout1.Controls.Add(this.mbtnUserManual, 0, 9);
            this.noFlickerTableLayout1.Controls.Add(this.lblDisplay, 0, 12);
            this.noFlickerTableLayout1.Controls.Add(this.panel4, 0, 11);
            this.noFlickerTableLayout1.Controls.Add(this.menuButton1, 0, 13);
            this.noFlickerTableLayout1.Controls.Add(this.menuButton2, 0, 14);
            this.noFlickerTableLayout1.Controls.Add(this.menuButton3, 0, 15);
            this.noFlickerTableLayout1.Controls.Add(this.btnNoisy, 0, 2);
            this.noFlickerTableLayout1.Controls.Add(this.btnNormal, 0, 3);
            this.noFlickerTableLayout1.Controls.Add(this.btnQuiet, 0, 4);
            this.noFlickerTableLayout1.Controls.Add(this.noFlickerTableLayout2, 0, 1);
            this.noFlickerTableLayout1.Controls.Add(this.mtbnAbout, 0, 10);
            this.noFlickerTableLayout1.Location = new System.Drawing.Point(0, 0);
            this.noFlickerTableLayout1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.noFlickerTableLayout1.Name = "noFlickerTableLayout1";
            this.noFlickerTableLayout1.RowCount = 18;
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 9F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.noFlickerTableLayout1.Size = new System.Drawing.Size(270, 574);
            this.noFlickerTableLayout1.TabIndex = 28;
            // 
            // panel2
            // 
            this.panel2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.panel2.Location = new System.Drawing.Point(0, 174);
            this.panel2.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(270, 1);
            this.panel2.TabIndex = 9;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial Narrow", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(30, 175);
            this.label2.Margin = new System.Windows.Forms.Padding(30, 0, 0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(61, 34);
            this.label2.TabIndex = 10;
            this.label2.Text = "SETUP";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // panel5
            // 
            this.panel5.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.panel5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.panel5.Location = new System.Drawing.Point(3, 437);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(264, 1);
            this.panel5.TabIndex = 15;
            // 
            // menuButton7
            // 
            this.menuButton7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.menuButton7.ButtonImage = null;
            this.menuButton7.ButtonText = "Device Info";
            this.menuButton7.Location = new System.Drawing.Point(0, 209);
            this.menuButton7.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.menuButton7.Name = "menuButton7";
            this.menuButton7.Size = new System.Drawing.Size(270, 22);
            this.menuButton7.TabIndex = 11;
            // 
            // menuButton8
            // 
            this.menuButton8.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.menuButton8.ButtonImage = null;
            this.menuButton8.ButtonText = "Light Settings";
            this.menuButton8.Location = new System.Drawing.Point(0, 233);
            this.menuButton8.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.menuButton8.Name = "menuButton8";
            this.menuButton8.Size = new System.Drawing.Size(270, 22);
            this.menuButton8.TabIndex = 12;
            // 
            // mbtnUserManual
            // 
            this.mbtnUserManual.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mbtnUserManual.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.mbtnUserManual.ButtonImage = null;
            this.mbtnUserManual.ButtonText = "User Manual";
            this.mbtnUserManual.Location = new System.Drawing.Point(0, 259);
            this.mbtnUserManual.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.mbtnUserManual.Name = "mbtnUserManual";
            this.mbtnUserManual.Size = new System.Drawing.Size(270, 22);
            this.mbtnUserManual.TabIndex = 24;
            // 
            // lblDisplay
            // 
            this.lblDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblDisplay.AutoSize = true;
            this.lblDisplay.Font = new System.Drawing.Font("Arial Narrow", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDisplay.ForeColor = System.Drawing.Color.White;
            this.lblDisplay.Location = new System.Drawing.Point(30, 320);
            this.lblDisplay.Margin = new System.Windows.Forms.Padding(30, 0, 0, 0);
            this.lblDisplay.Name = "lblDisplay";
            this.lblDisplay.Size = new System.Drawing.Size(177, 34);
            this.lblDisplay.TabIndex = 13;
            this.lblDisplay.Text = "MEASUREMENT DATA";
            this.lblDisplay.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // panel4
            // 
            this.panel4.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.panel4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.panel4.Location = new System.Drawing.Point(3, 316);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(264, 1);
            this.panel4.TabIndex = 11;
            // 
            // menuButton1
            // 
            this.menuButton1.BackgroundImage = global::ElreTec.Properties.Resources._20x20_bag_menu_aktiv;
            this.menuButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.menuButton1.ButtonImage = global::ElreTec.Properties.Resources._20x20_bag_menu_aktiv;
            this.menuButton1.ButtonText = "Live Measurement";
            this.menuButton1.Location = new System.Drawing.Point(0, 354);
            this.menuButton1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.menuButton1.Name = "menuButton1";
            this.menuButton1.Size = new System.Drawing.Size(270, 22);
            this.menuButton1.TabIndex = 3;
            // 
            // menuButton2
            // 
            this.menuButton2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.menuButton2.ButtonImage = null;
            this.menuButton2.ButtonText = "Measurement Library";
            this.menuButton2.Location = new System.Drawing.Point(0, 378);
            this.menuButton2.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.menuButton2.Name = "menuButton2";
            this.menuButton2.Size = new System.Drawing.Size(270, 22);
            this.menuButton2.TabIndex = 4;
            // 
            // menuButton3
            // 
            this.menuButton3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.menuButton3.ButtonImage = null;
            this.menuButton3.ButtonText = "Import Data From USB";
            this.menuButton3.Location = new System.Drawing.Point(0, 402);
            this.menuButton3.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.menuButton3.Name = "menuButton3";
            this.menuButton3.Size = new System.Drawing.Size(270, 22);
            this.menuButton3.TabIndex = 5;
            // 
            // btnNoisy
            // 
            this.btnNoisy.BackgroundImage = global::ElreTec.Properties.Resources._212x26_knap_pasiv;
            this.btnNoisy.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnNoisy.FlatAppearance.BorderSize = 0;
            this.btnNoisy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNoisy.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNoisy.ForeColor = System.Drawing.Color.White;
            this.btnNoisy.Location = new System.Drawing.Point(30, 64);
            this.btnNoisy.Margin = new System.Windows.Forms.Padding(30, 0, 0, 0);
            this.btnNoisy.Name = "btnNoisy";
            this.btnNoisy.Size = new System.Drawing.Size(212, 26);
            this.btnNoisy.TabIndex = 26;
            this.btnNoisy.Text = "Noisy Office";
            this.btnNoisy.UseVisualStyleBackColor = true;
            this.btnNoisy.Click += new System.EventHandler(this.btnNoisy_Click);
            // 
            // btnNormal
            // 
            this.btnNormal.BackgroundImage = global::ElreTec.Properties.Resources._212x26_knap_pasiv;
            this.btnNormal.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnNormal.FlatAppearance.BorderSize = 0;
            this.btnNormal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNormal.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNormal.ForeColor = System.Drawing.Color.White;
            this.btnNormal.Location = new System.Drawing.Point(30, 98);
            this.btnNormal.Margin = new System.Windows.Forms.Padding(30, 0, 0, 0);
            this.btnNormal.Name = "btnNormal";
            this.btnNormal.Size = new System.Drawing.Size(212, 26);
            this.btnNormal.TabIndex = 27;
            this.btnNormal.Text = "Normal Office";
            this.btnNormal.UseVisualStyleBackColor = true;
            this.btnNormal.Click += new System.EventHandler(this.btnNormal_Click);
            // 
            // btnQuiet
            // 
            this.btnQuiet.BackgroundImage = global::ElreTec.Properties.Resources._212x26_knap_pasiv;
            this.btnQuiet.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnQuiet.FlatAppearance.BorderSize = 0;
            this.btnQuiet.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnQuiet.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnQuiet.ForeColor = System.Drawing.Color.White;
            this.btnQuiet.Location = new System.Drawing.Point(30, 132);
            this.btnQuiet.Margin = new System.Windows.Forms.Padding(30, 0, 0, 0);
            this.btnQuiet.Name = "btnQuiet";
            this.btnQuiet.Size = new System.Drawing.Size(212, 26);
            this.btnQuiet.TabIndex = 28;
            this.btnQuiet.Text = "Quiet Office";
            this.btnQuiet.UseVisualStyleBackColor = true;
            this.btnQuiet.Click += new System.EventHandler(this.btnQuiet_Click);
            // 
            // noFlickerTableLayout2
            // 
            this.noFlickerTableLayout2.ColumnCount = 2;
            this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 78.88889F));
            this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 21.11111F));
            this.noFlickerTableLayout2.Controls.Add(this.label1, 0, 0);
            this.noFlickerTableLayout2.Controls.Add(this.btnQuickHelp, 1, 0);
            this.noFlickerTableLayout2.Location = new System.Drawing.Point(0, 20);
            this.noFlickerTableLayout2.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.noFlickerTableLayout2.Name = "noFlickerTableLayout2";
            this.noFlickerTableLayout2.RowCount = 1;
            this.noFlickerTableLayout2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.noFlickerTableLayout2.Size = new System.Drawing.Size(270, 44);
            this.noFlickerTableLayout2.TabIndex = 29;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial Narrow", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(30, 5);
            this.label1.Margin = new System.Windows.Forms.Padding(30, 5, 0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(114, 23);
            this.label1.TabIndex = 2;
            this.label1.Text = "QUICK SETUP";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnQuickHelp
            // 
            this.btnQuickHelp.BackgroundImage = global::ElreTec.Properties.Resources._26x26_knap_pasiv;
            this.btnQuickHelp.FlatAppearance.BorderSize = 0;
            this.btnQuickHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnQuickHelp.Location = new System.Drawing.Point(216, 3);
            this.btnQuickHelp.Name = "btnQuickHelp";
            this.btnQuickHelp.Size = new System.Drawing.Size(26, 26);
            this.btnQuickHelp.TabIndex = 3;
            this.btnQuickHelp.UseVisualStyleBackColor = true;
            this.btnQuickHelp.Click += new System.EventHandler(this.btnQuickHelp_Click);
            // 
            // mtbnAbout
            // 
            this.mtbnAbout.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.mtbnAbout.ButtonImage = null;
            this.mtbnAbout.ButtonText = "About Noise Guide";
            this.mtbnAbout.Location = new System.Drawing.Point(0, 281);
            this.mtbnAbout.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.mtbnAbout.Name = "mtbnAbout";
            this.mtbnAbout.Size = new System.Drawing.Size(270, 20);
            this.mtbnAbout.TabIndex = 30;
            // 
            // button1
            // 
            this.button1.BackgroundImage = global::ElreTec.Properties.Resources._212x26_menu_pasiv;
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.ForeColor = System.Drawing.Color.White;
            this.button1.Location = new System.Drawing.Point(30, 587);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(212, 26);
            this.button1.TabIndex = 29;
            this.button1.Text = "Factory setting";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // SidemenuFenlario
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(58)))), ((int)(((byte)(69)))), ((int)(((byte)(76)))));
            this.Controls.Add(this.button1);
            this.Controls.Add(this.noFlickerTableLayout1);
            this.Name = "SidemenuFenlario";
            this.Size = new System.Drawing.Size(273, 616);
            this.noFlickerTableLayout1.ResumeLayout(false);
            this.noFlickerTableLayout1.PerformLayout();
            this.noFlickerTableLayout2.ResumeLayout(false);
            this.noFlickerTableLayout2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private NoFlickerTableLayout noFlickerTableLayout1;
        private System.Windows.Forms.Label label1;
        private MenuButton menuButton1;
        private MenuButton menuButton2;
        private MenuButton menuButton3;
        private MenuButton mbtnUserManual;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel5;
        private MenuButton menuButton7;
        private MenuButton menuButton8;
        private System.Windows.Forms.Label lblDisplay;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Button btnNoisy;
        private System.Windows.Forms.Button btnNormal;
        private System.Windows.Forms.Button btnQuiet;
        private NoFlickerTableLayout noFlickerTableLayout2;
        private System.Windows.Forms.Button btnQuickHelp;
        private System.Windows.Forms.Button button1;
        private MenuButton mtbnAbout;
    }
}
