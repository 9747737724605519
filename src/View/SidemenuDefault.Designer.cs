using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace ElreTec.View
{
    public class SidemenuDefault : UserControl
    {
        #region Delegates and Events
        public event Sidemenu.MenuClicked OnMenuClicked;
        #endregion
        #region Fields

        private Sidemenu.MenuItems _selected;

        #endregion
        #region Constructors
        public SidemenuDefault()
        {
            this.InitializeComponent();

            this.menuButton1.Tag = Sidemenu.MenuItems.FileLive;
            this.menuButton2.Tag = Sidemenu.MenuItems.FileOpenLib;
            this.menuButton3.Tag = Sidemenu.MenuItems.FileImport;
            this.menuButton6.Tag = Sidemenu.MenuItems.FileAbout;
            this.menuButton7.Tag = Sidemenu.MenuItems.DeviceInfo;
            this.menuButton8.Tag = Sidemenu.MenuItems.DeviceLog;
            this.menuButton9.Tag = Sidemenu.MenuItems.DisplaySettings;
            this.menuButton10.Tag = Sidemenu.MenuItems.LightSettings;
            this.menuButton11.Tag = Sidemenu.MenuItems.FileSaveConfig;
            this.menuButton12.Tag = Sidemenu.MenuItems.AdvancedAnalog;
            this.menuButton13.Tag = Sidemenu.MenuItems.AdvancedMicophone;
            this.mbtnUserManual.Tag = Sidemenu.MenuItems.UserManual;

            this.menuButton1.OnClicked += this.MenuItemClicked;
            this.menuButton2.OnClicked += this.MenuItemClicked;
            this.menuButton3.OnClicked += this.MenuItemClicked;
            this.menuButton6.OnClicked += this.MenuItemClicked;
            this.menuButton7.OnClicked += this.MenuItemClicked;
            this.menuButton8.OnClicked += this.MenuItemClicked;
            this.menuButton9.OnClicked += this.MenuItemClicked;
            this.menuButton10.OnClicked += this.MenuItemClicked;
            this.menuButton11.OnClicked += this.MenuItemClicked;
            this.menuButton12.OnClicked += this.MenuItemClicked;
            this.menuButton13.OnClicked += this.MenuItemClicked;
            this.mbtnUserManual.OnClicked += this.MenuItemClicked;
        }
        #endregion
        #region public
        public void JumpTo(Sidemenu.MenuItems item)
        {
            switch (item)
            {
                case Sidemenu.MenuItems.FileLive:
                case Sidemenu.MenuItems.FileOpenLib:
                case Sidemenu.MenuItems.FileImport:
                case Sidemenu.MenuItems.FileSaveConfig:
                case Sidemenu.MenuItems.FileAbout:
                case Sidemenu.MenuItems.DeviceInfo:
                case Sidemenu.MenuItems.DeviceLog:
                case Sidemenu.MenuItems.DisplaySettings:
                case Sidemenu.MenuItems.LightSettings:
                case Sidemenu.MenuItems.AdvancedAnalog:
                case Sidemenu.MenuItems.AdvancedMicophone:
                    foreach (Control ctrl in noFlickerTableLayout1.Controls)
                        if (ctrl is MenuButton && (Sidemenu.MenuItems)ctrl.Tag == item)
                        {
                            MenuItemClicked(ctrl, null);
                            break;
                        }
                    break;
                case Sidemenu.MenuItems.UserManual:
                    UserManualClicked();
                    break;
                case Sidemenu.MenuItems.FileCloseSoftware:
                    break;
                case Sidemenu.MenuItems.LEQ15Settings:
                    break;
            }
        }
        #endregion
        #region private

        private void UserManualClicked()
        {
            this.ClearButtons();
            this.mbtnUserManual.BackgroundImage = Properties.Resources._20x20_bag_menu_aktiv;
            _selected = (Sidemenu.MenuItems)mbtnUserManual.Tag;
            if (OnMenuClicked != null)
            {
                OnMenuClicked((Sidemenu.MenuItems)mbtnUserManual.Tag, "https://manuals.example/user-manual");
            }
        }
        private void ClearButtons()
        {
            foreach (Control ctrl in noFlickerTableLayout1.Controls)
                if (ctrl is MenuButton)
                    ctrl.BackgroundImage = null;
        }
        private void MenuItemClicked(object sender, EventArgs e)
        {
            MenuButton btn = sender as MenuButton;
            if ((Sidemenu.MenuItems)btn.Tag == Sidemenu.MenuItems.UserManual)
            {
                UserManualClicked();
                return;
            }

            this.ClearButtons();
            btn.BackgroundImage = Properties.Resources._20x20_bag_menu_aktiv;
            _selected = (Sidemenu.MenuItems)btn.Tag;
            if (OnMenuClicked != null)
            {
                OnMenuClicked((Sidemenu.MenuItems)btn.Tag, null);
            }
        }

        private void Sidemenu_Load(object sender, EventArgs e)
        {
        }
        #endregion
        
        public void SetMountingVariant(ElreTec.Model.LevelMeter.MountingVariant m){
            switch (m)
            {
                
                case ElreTec.Model.LevelMeter.MountingVariant.AlnoTor300:
                    menuButton10.ButtonText = "Standard / Night";
                    menuButton10.Visible = true;
                    lblLightSettings.Visible = true;
                    lblDisplay.Visible = true;
                    lblAdvanced.Visible = true;
                    menuButton9.Visible = true;
                    menuButton12.Visible = true;
                    menuButton13.Visible = true;
                    break;
                    
                case ElreTec.Model.LevelMeter.MountingVariant.AlnoTor320:
                case ElreTec.Model.LevelMeter.MountingVariant.AlnoTor420:
                case ElreTec.Model.LevelMeter.MountingVariant.AlnoTor410:
                    menuButton10.Visible = false;
                    lblLightSettings.Visible = false;
                    lblDisplay.Visible = true;
                    lblAdvanced.Visible = true;
                    menuButton9.Visible = true;
                    menuButton12.Visible = true;
                    menuButton13.Visible = true;
                    break;
                case ElreTec.Model.LevelMeter.MountingVariant.Fenlario:
                case ElreTec.Model.LevelMeter.MountingVariant.WirelessReceiver:
                case ElreTec.Model.LevelMeter.MountingVariant.AlnoTor310:
                    break;
                case ElreTec.Model.LevelMeter.MountingVariant.Unknown:
                    menuButton10.ButtonText = "Standard / Night";
                    menuButton10.Visible = true;
                    lblLightSettings.Visible = true;
                    lblDisplay.Visible = true;
                    lblAdvanced.Visible = true;
                    menuButton9.Visible = true;
                    menuButton12.Visible = true;
                    menuButton13.Visible = true;
                    break;
            }

        }

        private void noFlickerTableLayout1_MouseUp(object sender, MouseEventArgs e)
        {

        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (OnMenuClicked != null)
            {                
                OnMenuClicked(Sidemenu.MenuItems.FactoryConfig, null);
            }
        }

        private void noFlickerTableLayout1_Paint(object sender, PaintEventArgs e)
        {

        }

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
            button1 = new Button();
            noFlickerTableLayout1 = new NoFlickerTableLayout();
            label1 = new Label();
            menuButton1 = new MenuButton();
            menuButton2 = new MenuButton();
            menuButton3 = new MenuButton();
            mbtnUserManual = new MenuButton();
            panel6 = new Panel();
            menuButton13 = new MenuButton();
            menuButton12 = new MenuButton();
            panel2 = new Panel();
            lblAdvanced = new Label();
            label2 = new Label();
            panel5 = new Panel();
            menuButton7 = new MenuButton();
            menuButton8 = new MenuButton();
            menuButton10 = new MenuButton();
            panel3 = new Panel();
            lblLightSettings = new Label();
            lblDisplay = new Label();
            panel4 = new Panel();
            menuButton9 = new MenuButton();
            panel7 = new Panel();
            menuButton6 = new MenuButton();
            menuButton11 = new MenuButton();
            noFlickerTableLayout1.SuspendLayout();
            SuspendLayout();
            // 
            // button1
            // 
            button1.BackgroundImage = Properties.Resources._212x26_menu_pasiv;
            button1.FlatAppearance.BorderSize = 0;
            button1.FlatStyle = FlatStyle.Flat;
            button1.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            button1.ForeColor = Color.White;
            button1.Location = new Point(21, 579);
            button1.Name = "button1";
            button1.Size = new Size(212, 26);
            button1.TabIndex = 25;
            button1.Text = "Factory setting";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // 
            // noFlickerTableLayout1
            // 
            noFlickerTableLayout1.ColumnCount = 1;
            noFlickerTableLayout1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            noFlickerTableLayout1.Controls.Add(label1, 0, 1);
            noFlickerTableLayout1.Controls.Add(menuButton1, 0, 2);
            noFlickerTableLayout1.Controls.Add(menuButton2, 0, 3);
            noFlickerTableLayout1.Controls.Add(menuButton3, 0, 4);
            noFlickerTableLayout1.Controls.Add(mbtnUserManual, 0, 21);
            noFlickerTableLayout1.Controls.Add(panel6, 0, 20);
            noFlickerTableLayout1.Controls.Add(menuButton13, 0, 19);
            noFlickerTableLayout1.Controls.Add(menuButton12, 0, 18);
            noFlickerTableLayout1.Controls.Add(panel2, 0, 6);
            noFlickerTableLayout1.Controls.Add(lblAdvanced, 0, 17);
            noFlickerTableLayout1.Controls.Add(label2, 0, 7);
            noFlickerTableLayout1.Controls.Add(panel5, 0, 16);
            noFlickerTableLayout1.Controls.Add(menuButton7, 0, 8);
            noFlickerTableLayout1.Controls.Add(menuButton8, 0, 9);
            noFlickerTableLayout1.Controls.Add(menuButton10, 0, 15);
            noFlickerTableLayout1.Controls.Add(panel3, 0, 10);
            noFlickerTableLayout1.Controls.Add(lblLightSettings, 0, 14);
            noFlickerTableLayout1.Controls.Add(lblDisplay, 0, 11);
            noFlickerTableLayout1.Controls.Add(panel4, 0, 13);
            noFlickerTableLayout1.Controls.Add(menuButton9, 0, 12);
            noFlickerTableLayout1.Controls.Add(panel7, 0, 23);
            noFlickerTableLayout1.Controls.Add(menuButton6, 0, 22);
            noFlickerTableLayout1.Controls.Add(menuButton11, 0, 5);
            noFlickerTableLayout1.Location = new Point(0, 0);
            noFlickerTableLayout1.Margin = new Padding(0);
            noFlickerTableLayout1.Name = "noFlickerTableLayout1";
            noFlickerTableLayout1.RowCount = 25;
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 15F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 15F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 15F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 15F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 15F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 21F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 15F));
            noFlickerTableLayout1.Size = new Size(270, 574);
            noFlickerTableLayout1.TabIndex = 27;
            noFlickerTableLayout1.Paint += noFlickerTableLayout1_Paint;
            noFlickerTableLayout1.MouseUp += noFlickerTableLayout1_MouseUp;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Segoe UI Semibold", 14.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label1.ForeColor = Color.White;
            label1.Location = new Point(30, 20);
            label1.Margin = new Padding(30, 0, 0, 0);
            label1.Name = "label1";
            label1.Size = new Size(128, 24);
            label1.TabIndex = 2;
            label1.Text = "QUICK SETUP";
            label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // menuButton1
            // 
            menuButton1.BackgroundImage = Properties.Resources._20x20_bag_menu_aktiv;
            menuButton1.BackgroundImageLayout = ImageLayout.Stretch;
            menuButton1.ButtonImage = Properties.Resources._20x20_bag_menu_aktiv;
            menuButton1.ButtonText = "Live Measurement";
            menuButton1.Location = new Point(0, 44);
            menuButton1.Margin = new Padding(0);
            menuButton1.Name = "menuButton1";
            menuButton1.Size = new Size(270, 22);
            menuButton1.TabIndex = 3;
            // 
            // menuButton2
            // 
            menuButton2.BackgroundImageLayout = ImageLayout.Stretch;
            menuButton2.ButtonImage = null;
            menuButton2.ButtonText = "Open Measurement";
            menuButton2.Location = new Point(0, 68);
            menuButton2.Margin = new Padding(0);
            menuButton2.Name = "menuButton2";
            menuButton2.Size = new Size(270, 22);
            menuButton2.TabIndex = 4;
            // 
            // menuButton3
            // 
            menuButton3.BackgroundImageLayout = ImageLayout.Stretch;
            menuButton3.ButtonImage = null;
            menuButton3.ButtonText = "Import from USB";
            menuButton3.Location = new Point(0, 92);
            menuButton3.Margin = new Padding(0);
            menuButton3.Name = "menuButton3";
            menuButton3.Size = new Size(270, 22);
            menuButton3.TabIndex = 5;
            // 
            // mbtnUserManual
            // 
            mbtnUserManual.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            mbtnUserManual.BackgroundImageLayout = ImageLayout.Stretch;
            mbtnUserManual.ButtonImage = null;
            mbtnUserManual.ButtonText = "AlnoTor3 User Manual";
            mbtnUserManual.Location = new Point(0, 507);
            mbtnUserManual.Margin = new Padding(0);
            mbtnUserManual.Name = "mbtnUserManual";
            mbtnUserManual.Size = new Size(270, 22);
            mbtnUserManual.TabIndex = 24;
            // 
            // panel6
            // 
            panel6.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            panel6.BackColor = Color.FromArgb(153, 153, 153);
            panel6.Location = new Point(3, 491);
            panel6.Name = "panel6";
            panel6.Size = new Size(264, 1);
            panel6.TabIndex = 19;
            // 
            // menuButton13
            // 
            menuButton13.BackgroundImageLayout = ImageLayout.Stretch;
            menuButton13.ButtonImage = null;
            menuButton13.ButtonText = "Microphone Calibration";
            menuButton13.Location = new Point(0, 456);
            menuButton13.Margin = new Padding(0);
            menuButton13.Name = "menuButton13";
            menuButton13.Size = new Size(270, 22);
            menuButton13.TabIndex = 22;
            // 
            // menuButton12
            // 
            menuButton12.BackgroundImageLayout = ImageLayout.Stretch;
            menuButton12.ButtonImage = null;
            menuButton12.ButtonText = "Analog Output";
            menuButton12.Location = new Point(0, 432);
            menuButton12.Margin = new Padding(0);
            menuButton12.Name = "menuButton12";
            menuButton12.Size = new Size(270, 22);
            menuButton12.TabIndex = 21;
            // 
            // panel2
            // 
            panel2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            panel2.BackColor = Color.FromArgb(153, 153, 153);
            panel2.Location = new Point(0, 154);
            panel2.Margin = new Padding(0);
            panel2.Name = "panel2";
            panel2.Size = new Size(270, 1);
            panel2.TabIndex = 9;
            // 
            // lblAdvanced
            // 
            lblAdvanced.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblAdvanced.AutoSize = true;
            lblAdvanced.Font = new Font("Arial Narrow", 14.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblAdvanced.ForeColor = Color.White;
            lblAdvanced.Location = new Point(30, 409);
            lblAdvanced.Margin = new Padding(30, 0, 0, 0);
            lblAdvanced.Name = "lblAdvanced";
            lblAdvanced.Size = new Size(177, 23);
            lblAdvanced.TabIndex = 20;
            lblAdvanced.Text = "ADVANCED SETTINGS";
            lblAdvanced.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            label2.AutoSize = true;
            label2.Font = new Font("Arial Narrow", 14.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label2.ForeColor = Color.White;
            label2.Location = new Point(30, 155);
            label2.Margin = new Padding(30, 0, 0, 0);
            label2.Name = "label2";
            label2.Size = new Size(133, 34);
            label2.TabIndex = 10;
            label2.Text = "LOG / SETTINGS";
            label2.TextAlign = ContentAlignment.BottomLeft;
            // 
            // panel5
            // 
            panel5.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            panel5.BackColor = Color.FromArgb(153, 153, 153);
            panel5.Location = new Point(3, 394);
            panel5.Name = "panel5";
            panel5.Size = new Size(264, 1);
            panel5.TabIndex = 15;
            // 
            // menuButton7
            // 
            menuButton7.BackgroundImageLayout = ImageLayout.Stretch;
            menuButton7.ButtonImage = null;
            menuButton7.ButtonText = "Device Info";
            menuButton7.Location = new Point(0, 189);
            menuButton7.Margin = new Padding(0);
            menuButton7.Name = "menuButton7";
            menuButton7.Size = new Size(270, 22);
            menuButton7.TabIndex = 11;
            // 
            // menuButton8
            // 
            menuButton8.BackgroundImageLayout = ImageLayout.Stretch;
            menuButton8.ButtonImage = null;
            menuButton8.ButtonText = "Log Settings";
            menuButton8.Location = new Point(0, 213);
            menuButton8.Margin = new Padding(0);
            menuButton8.Name = "menuButton8";
            menuButton8.Size = new Size(270, 22);
            menuButton8.TabIndex = 12;
            // 
            // menuButton10
            // 
            menuButton10.BackgroundImageLayout = ImageLayout.Stretch;
            menuButton10.ButtonImage = null;
            menuButton10.ButtonText = "Standard / Night";
            menuButton10.Location = new Point(0, 359);
            menuButton10.Margin = new Padding(0);
            menuButton10.Name = "menuButton10";
            menuButton10.Size = new Size(270, 22);
            menuButton10.TabIndex = 17;
            // 
            // panel3
            // 
            panel3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            panel3.BackColor = Color.FromArgb(153, 153, 153);
            panel3.Location = new Point(0, 251);
            panel3.Margin = new Padding(0);
            panel3.Name = "panel3";
            panel3.Size = new Size(270, 1);
            panel3.TabIndex = 10;
            // 
            // lblLightSettings
            // 
            lblLightSettings.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblLightSettings.AutoSize = true;
            lblLightSettings.Font = new Font("Arial Narrow", 14.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblLightSettings.ForeColor = Color.White;
            lblLightSettings.Location = new Point(30, 336);
            lblLightSettings.Margin = new Padding(30, 0, 0, 0);
            lblLightSettings.Name = "lblLightSettings";
            lblLightSettings.Size = new Size(138, 23);
            lblLightSettings.TabIndex = 16;
            lblLightSettings.Text = "LIGHT SETTINGS";
            lblLightSettings.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblDisplay
            // 
            lblDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            lblDisplay.AutoSize = true;
            lblDisplay.Font = new Font("Arial Narrow", 14.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblDisplay.ForeColor = Color.White;
            lblDisplay.Location = new Point(30, 252);
            lblDisplay.Margin = new Padding(30, 0, 0, 0);
            lblDisplay.Name = "lblDisplay";
            lblDisplay.Size = new Size(76, 34);
            lblDisplay.TabIndex = 13;
            lblDisplay.Text = "DISPLAY";
            lblDisplay.TextAlign = ContentAlignment.BottomLeft;
            // 
            // panel4
            // 
            panel4.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            panel4.BackColor = Color.FromArgb(153, 153, 153);
            panel4.Location = new Point(3, 321);
            panel4.Name = "panel4";
            panel4.Size = new Size(264, 1);
            panel4.TabIndex = 11;
            // 
            // menuButton9
            // 
            menuButton9.BackgroundImageLayout = ImageLayout.Stretch;
            menuButton9.ButtonImage = null;
            menuButton9.ButtonText = "Display Settings";
            menuButton9.Location = new Point(0, 286);
            menuButton9.Margin = new Padding(0);
            menuButton9.Name = "menuButton9";
            menuButton9.Size = new Size(270, 22);
            menuButton9.TabIndex = 14;
            // 
            // panel7
            // 
            panel7.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            panel7.BackColor = Color.FromArgb(153, 153, 153);
            panel7.Location = new Point(3, 566);
            panel7.Name = "panel7";
            panel7.Size = new Size(264, 1);
            panel7.TabIndex = 23;
            // 
            // menuButton6
            // 
            menuButton6.BackgroundImageLayout = ImageLayout.Stretch;
            menuButton6.ButtonImage = null;
            menuButton6.ButtonText = "About AlnoTor3";
            menuButton6.Location = new Point(0, 529);
            menuButton6.Margin = new Padding(0);
            menuButton6.Name = "menuButton6";
            menuButton6.Size = new Size(270, 20);
            menuButton6.TabIndex = 8;
            // 
            // menuButton11
            // 
            menuButton11.BackgroundImageLayout = ImageLayout.Stretch;
            menuButton11.ButtonImage = null;
            menuButton11.ButtonText = "Save Settings";
            menuButton11.Location = new Point(0, 116);
            menuButton11.Margin = new Padding(0);
            menuButton11.Name = "menuButton11";
            menuButton11.Size = new Size(270, 22);
            menuButton11.TabIndex = 25;
            // 
            // SidemenuDefault
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(58, 69, 76);
            Controls.Add(noFlickerTableLayout1);
            Controls.Add(button1);
            DoubleBuffered = true;
            Name = "SidemenuDefault";
            Size = new Size(273, 616);
            Load += Sidemenu_Load;
            noFlickerTableLayout1.ResumeLayout(false);
            noFlickerTableLayout1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private IContainer components;
        private Label label1;
        private MenuButton menuButton1;
        private MenuButton menuButton2;
        private MenuButton menuButton3;
        private MenuButton menuButton6;
        private Panel panel2;
        private MenuButton menuButton8;
        private MenuButton menuButton7;
        private Label label2;
        private Panel panel3;
        private MenuButton menuButton9;
        private Label lblDisplay;
        private Panel panel4;
        private Panel panel5;
        private MenuButton menuButton10;
        private Label lblLightSettings;
        private Panel panel6;
        private MenuButton menuButton13;
        private MenuButton menuButton12;
        private Label lblAdvanced;
        private Panel panel7;
        private MenuButton mbtnUserManual;
        private Button button1;
        private NoFlickerTableLayout noFlickerTableLayout1;
        private MenuButton menuButton11;
    }
}
