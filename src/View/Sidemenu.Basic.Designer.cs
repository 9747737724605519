namespace ElreTec.View
{
    partial class SidemenuBasic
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SidemenuBasic));
            this.noFlickerTableLayout1 = new ElreTec.View.NoFlickerTableLayout();
            this.btnCloud = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnFactorySetting = new System.Windows.Forms.Button();
            this.mddMeasurement = new ElreTec.View.MenuDropDown();
            this.mddSetup = new ElreTec.View.MenuDropDown();
            this.mddAdvanced = new ElreTec.View.MenuDropDown();
            this.btnDefineSettings = new System.Windows.Forms.Button();
            this.noFlickerTableLayout2 = new ElreTec.View.NoFlickerTableLayout();
            this.btnSignIn = new System.Windows.Forms.Button();
            this.noFlickerTableLayout1.SuspendLayout();
            this.noFlickerTableLayout2.SuspendLayout();
            this.SuspendLayout();
            // 
            // noFlickerTableLayout1
            // 
            this.noFlickerTableLayout1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.noFlickerTableLayout1.ColumnCount = 1;
            this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.noFlickerTableLayout1.Controls.Add(this.noFlickerTableLayout2, 0, 0);
            this.noFlickerTableLayout1.Controls.Add(this.panel4, 0, 1);
            this.noFlickerTableLayout1.Controls.Add(this.btnDefineSettings, 0, 2);
            this.noFlickerTableLayout1.Controls.Add(this.panel1, 0, 3);
            this.noFlickerTableLayout1.Controls.Add(this.mddMeasurement, 0, 4);
            this.noFlickerTableLayout1.Controls.Add(this.panel2, 0, 5);
            this.noFlickerTableLayout1.Controls.Add(this.mddSetup, 0, 6);
            this.noFlickerTableLayout1.Controls.Add(this.panel3, 0, 7);
            this.noFlickerTableLayout1.Controls.Add(this.mddAdvanced, 0, 8);
            this.noFlickerTableLayout1.Controls.Add(this.btnFactorySetting, 0, 9);
            this.noFlickerTableLayout1.Controls.Add(this.btnCloud, 0, 10);
            this.noFlickerTableLayout1.Location = new System.Drawing.Point(0, 0);
            this.noFlickerTableLayout1.Margin = new System.Windows.Forms.Padding(0);
            this.noFlickerTableLayout1.Name = "noFlickerTableLayout1";
            this.noFlickerTableLayout1.RowCount = 11;
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.Size = new System.Drawing.Size(270, 616);
            this.noFlickerTableLayout1.TabIndex = 1;
            // 
            // btnCloud
            // 
            this.btnCloud.BackgroundImage = global::ElreTec.Properties.Resources._212x26_menu_pasiv;
            this.btnCloud.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCloud.FlatAppearance.BorderSize = 0;
            this.btnCloud.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCloud.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCloud.ForeColor = System.Drawing.Color.White;
            this.btnCloud.Location = new System.Drawing.Point(30, 371);
            this.btnCloud.Margin = new System.Windows.Forms.Padding(30, 5, 3, 5);
            this.btnCloud.Name = "btnCloud";
            this.btnCloud.Size = new System.Drawing.Size(212, 26);
            this.btnCloud.TabIndex = 34;
            this.btnCloud.Text = "Cloud devices...";
            this.btnCloud.UseVisualStyleBackColor = true;
            this.btnCloud.Click += new System.EventHandler(this.btnCloud_Click);
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.panel3.Location = new System.Drawing.Point(0, 270);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(270, 1);
            this.panel3.TabIndex = 32;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.panel2.Location = new System.Drawing.Point(0, 197);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(270, 1);
            this.panel2.TabIndex = 31;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.panel1.Location = new System.Drawing.Point(0, 124);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(270, 1);
            this.panel1.TabIndex = 30;
            // 
            // panel4
            // 
            this.panel4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.panel4.Location = new System.Drawing.Point(0, 59);
            this.panel4.Margin = new System.Windows.Forms.Padding(0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(270, 1);
            this.panel4.TabIndex = 29;
            // 
            // btnFactorySetting
            // 
            this.btnFactorySetting.BackgroundImage = global::ElreTec.Properties.Resources._212x26_menu_pasiv;
            this.btnFactorySetting.FlatAppearance.BorderSize = 0;
            this.btnFactorySetting.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFactorySetting.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFactorySetting.ForeColor = System.Drawing.Color.White;
            this.btnFactorySetting.Location = new System.Drawing.Point(30, 337);
            this.btnFactorySetting.Margin = new System.Windows.Forms.Padding(30, 3, 3, 3);
            this.btnFactorySetting.Name = "btnFactorySetting";
            this.btnFactorySetting.Size = new System.Drawing.Size(212, 26);
            this.btnFactorySetting.TabIndex = 28;
            this.btnFactorySetting.Text = "Factory Setting";
            this.btnFactorySetting.UseVisualStyleBackColor = true;
            this.btnFactorySetting.Click += new System.EventHandler(this.btnFactorySetting_Click);
            // 
            // mddMeasurement
            // 
            this.mddMeasurement.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(58)))), ((int)(((byte)(69)))), ((int)(((byte)(76)))));
            this.mddMeasurement.BorderWhenExpanded = false;
            this.mddMeasurement.ButtonFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mddMeasurement.ButtonFrame = false;
            this.mddMeasurement.ButtonImage = null;
            this.mddMeasurement.ButtonSelectedColor = System.Drawing.Color.White;
            this.mddMeasurement.ButtonUnselectedColor = System.Drawing.Color.White;
            this.mddMeasurement.ButtonWidth = 270;
            this.mddMeasurement.HeaderVisible = true;
            this.mddMeasurement.HelpText = "";
            this.mddMeasurement.HideIcon = ((System.Drawing.Image)(resources.GetObject("mddMeasurement.HideIcon")));
            this.mddMeasurement.Highlight = false;
            this.mddMeasurement.IconAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.mddMeasurement.IsPopup = false;
            this.mddMeasurement.Location = new System.Drawing.Point(3, 140);
            this.mddMeasurement.Margin = new System.Windows.Forms.Padding(3, 15, 3, 15);
            this.mddMeasurement.MaxHeight = 500;
            this.mddMeasurement.MenuControl = null;
            this.mddMeasurement.MenuPadding = new System.Windows.Forms.Padding(30, 0, 0, 0);
            this.mddMeasurement.MenuPopup = null;
            this.mddMeasurement.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(74)))), ((int)(((byte)(81)))));
            this.mddMeasurement.Name = "mddMeasurement";
            this.mddMeasurement.ShowIcon = ((System.Drawing.Image)(resources.GetObject("mddMeasurement.ShowIcon")));
            this.mddMeasurement.Size = new System.Drawing.Size(262, 33);
            this.mddMeasurement.TabIndex = 0;
            this.mddMeasurement.Title = "MEASUREMENTS";
            this.mddMeasurement.Underline = false;
            // 
            // mddSetup
            // 
            this.mddSetup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(58)))), ((int)(((byte)(69)))), ((int)(((byte)(76)))));
            this.mddSetup.BorderWhenExpanded = false;
            this.mddSetup.ButtonFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mddSetup.ButtonFrame = false;
            this.mddSetup.ButtonImage = null;
            this.mddSetup.ButtonSelectedColor = System.Drawing.Color.White;
            this.mddSetup.ButtonUnselectedColor = System.Drawing.Color.White;
            this.mddSetup.ButtonWidth = 270;
            this.mddSetup.HeaderVisible = true;
            this.mddSetup.HelpText = "";
            this.mddSetup.HideIcon = ((System.Drawing.Image)(resources.GetObject("mddSetup.HideIcon")));
            this.mddSetup.Highlight = false;
            this.mddSetup.IconAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.mddSetup.IsPopup = false;
            this.mddSetup.Location = new System.Drawing.Point(3, 213);
            this.mddSetup.Margin = new System.Windows.Forms.Padding(3, 15, 3, 15);
            this.mddSetup.MaxHeight = 520;
            this.mddSetup.MenuControl = null;
            this.mddSetup.MenuPadding = new System.Windows.Forms.Padding(30, 0, 0, 0);
            this.mddSetup.MenuPopup = null;
            this.mddSetup.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(74)))), ((int)(((byte)(81)))));
            this.mddSetup.Name = "mddSetup";
            this.mddSetup.ShowIcon = ((System.Drawing.Image)(resources.GetObject("mddSetup.ShowIcon")));
            this.mddSetup.Size = new System.Drawing.Size(262, 33);
            this.mddSetup.TabIndex = 1;
            this.mddSetup.Title = "SETUP";
            this.mddSetup.Underline = false;
            // 
            // mddAdvanced
            // 
            this.mddAdvanced.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(58)))), ((int)(((byte)(69)))), ((int)(((byte)(76)))));
            this.mddAdvanced.BorderWhenExpanded = false;
            this.mddAdvanced.ButtonFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mddAdvanced.ButtonFrame = false;
            this.mddAdvanced.ButtonImage = null;
            this.mddAdvanced.ButtonSelectedColor = System.Drawing.Color.White;
            this.mddAdvanced.ButtonUnselectedColor = System.Drawing.Color.White;
            this.mddAdvanced.ButtonWidth = 270;
            this.mddAdvanced.HeaderVisible = true;
            this.mddAdvanced.HelpText = "";
            this.mddAdvanced.HideIcon = ((System.Drawing.Image)(resources.GetObject("mddAdvanced.HideIcon")));
            this.mddAdvanced.Highlight = false;
            this.mddAdvanced.IconAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.mddAdvanced.IsPopup = false;
            this.mddAdvanced.Location = new System.Drawing.Point(3, 286);
            this.mddAdvanced.Margin = new System.Windows.Forms.Padding(3, 15, 3, 15);
            this.mddAdvanced.MaxHeight = 500;
            this.mddAdvanced.MenuControl = null;
            this.mddAdvanced.MenuPadding = new System.Windows.Forms.Padding(30, 0, 0, 0);
            this.mddAdvanced.MenuPopup = null;
            this.mddAdvanced.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(74)))), ((int)(((byte)(81)))));
            this.mddAdvanced.Name = "mddAdvanced";
            this.mddAdvanced.ShowIcon = ((System.Drawing.Image)(resources.GetObject("mddAdvanced.ShowIcon")));
            this.mddAdvanced.Size = new System.Drawing.Size(262, 33);
            this.mddAdvanced.TabIndex = 2;
            this.mddAdvanced.Title = "ADVANCED SETTINGS";
            this.mddAdvanced.Underline = false;
            // 
            // btnDefineSettings
            // 
            this.btnDefineSettings.BackgroundImage = global::ElreTec.Properties.Resources._212x26_menu_pasiv;
            this.btnDefineSettings.FlatAppearance.BorderSize = 0;
            this.btnDefineSettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDefineSettings.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDefineSettings.ForeColor = System.Drawing.Color.White;
            this.btnDefineSettings.Location = new System.Drawing.Point(30, 80);
            this.btnDefineSettings.Margin = new System.Windows.Forms.Padding(30, 20, 3, 9);
            this.btnDefineSettings.Name = "btnDefineSettings";
            this.btnDefineSettings.Size = new System.Drawing.Size(212, 26);
            this.btnDefineSettings.TabIndex = 26;
            this.btnDefineSettings.Text = "Define Settings";
            this.btnDefineSettings.UseVisualStyleBackColor = true;
            this.btnDefineSettings.Click += new System.EventHandler(this.btnDefineSettings_Click);
            // 
            // noFlickerTableLayout2
            // 
            this.noFlickerTableLayout2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.noFlickerTableLayout2.ColumnCount = 2;
            this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.noFlickerTableLayout2.Controls.Add(this.btnSignIn, 1, 0);
            this.noFlickerTableLayout2.Location = new System.Drawing.Point(0, 0);
            this.noFlickerTableLayout2.Margin = new System.Windows.Forms.Padding(0);
            this.noFlickerTableLayout2.Name = "noFlickerTableLayout2";
            this.noFlickerTableLayout2.RowCount = 1;
            this.noFlickerTableLayout2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.noFlickerTableLayout2.Size = new System.Drawing.Size(270, 50);
            this.noFlickerTableLayout2.TabIndex = 35;
            // 
            // btnSignIn
            // 
            this.btnSignIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSignIn.FlatAppearance.BorderSize = 0;
            this.btnSignIn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSignIn.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSignIn.ForeColor = System.Drawing.Color.White;
            this.btnSignIn.Location = new System.Drawing.Point(161, 14);
            this.btnSignIn.Margin = new System.Windows.Forms.Padding(3, 14, 30, 3);
            this.btnSignIn.Name = "btnSignIn";
            this.btnSignIn.Size = new System.Drawing.Size(79, 27);
            this.btnSignIn.TabIndex = 36;
            this.btnSignIn.Text = "Sign in...";
            this.btnSignIn.UseVisualStyleBackColor = true;
            this.btnSignIn.Click += new System.EventHandler(this.btnSignIn_Click);
            // 
            // SidemenuBasic
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(58)))), ((int)(((byte)(69)))), ((int)(((byte)(76)))));
            this.Controls.Add(this.noFlickerTableLayout1);
            this.Name = "SidemenuBasic";
            this.Size = new System.Drawing.Size(273, 616);
            this.noFlickerTableLayout1.ResumeLayout(false);
            this.noFlickerTableLayout2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.btnCloud.Visible = false;
            this.panel1.Visible = false;
            this.panel2.Visible = false;
            this.panel3.Visible = false;
            this.panel4.Visible = false;
            this.btnFactorySetting.Visible = false;
            this.mddMeasurement.Visible = false;
            this.mddSetup.Visible = false;
            this.mddAdvanced.Visible = false;
            this.noFlickerTableLayout2.Visible = false;
            this.btnSignIn.Visible = false;

        }

        #endregion

        private MenuDropDown mddMeasurement;
        private NoFlickerTableLayout noFlickerTableLayout1;
        private MenuDropDown mddSetup;
        private MenuDropDown mddAdvanced;
        private System.Windows.Forms.Button btnDefineSettings;
        private System.Windows.Forms.Button btnFactorySetting;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Button btnCloud;
        private NoFlickerTableLayout noFlickerTableLayout2;
        private System.Windows.Forms.Button btnSignIn;
    }
}
