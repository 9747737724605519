using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace ElreTec.View
{
    partial class PieChart
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
			System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
			System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
			System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElreTec.View.PieChart));
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.lblTimeInterval = new System.Windows.Forms.Label();
			this.noFlickerTableLayout1 = new ElreTec.View.NoFlickerTableLayout();
			this.chart1 = new System.Windows.Forms.DataVisualization.Charting.Chart();
			this.limitSlider1 = new ElreTec.View.LimitSlider();
			this.panel3 = new System.Windows.Forms.Panel();
			this.lblGreenPercent = new System.Windows.Forms.Label();
			this.lblRedPercent = new System.Windows.Forms.Label();
			this.lblGreenLabel = new System.Windows.Forms.Label();
			this.lblRedLabel = new System.Windows.Forms.Label();
			this.panel4 = new System.Windows.Forms.Panel();
			this.panel5 = new System.Windows.Forms.Panel();
			this.lblYellowPercent = new System.Windows.Forms.Label();
			this.lblYellowLabel = new System.Windows.Forms.Label();
			this.lblSliderHelp = new System.Windows.Forms.Label();
			this.noFlickerTableLayout1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chart1)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(173)))), ((int)(((byte)(175)))));
			this.panel1.Location = new System.Drawing.Point(30, 3);
			this.panel1.Margin = new System.Windows.Forms.Padding(30, 3, 3, 3);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(801, 2);
			this.panel1.TabIndex = 4;
			// 
			// panel2
			// 
			this.panel2.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(97)))), ((int)(((byte)(97)))), ((int)(((byte)(97)))));
			this.panel2.Location = new System.Drawing.Point(30, 474);
			this.panel2.Margin = new System.Windows.Forms.Padding(30, 3, 3, 3);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(801, 2);
			this.panel2.TabIndex = 5;
			// 
			// lblTimeInterval
			// 
			this.lblTimeInterval.AutoSize = true;
			this.lblTimeInterval.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTimeInterval.Location = new System.Drawing.Point(27, 20);
			this.lblTimeInterval.Name = "lblTimeInterval";
			this.lblTimeInterval.Size = new System.Drawing.Size(15, 16);
			this.lblTimeInterval.TabIndex = 14;
			this.lblTimeInterval.Text = "-";
			this.lblTimeInterval.Click += new System.EventHandler(this.lblTimeInterval_Click);
			// 
			// noFlickerTableLayout1
			// 
			this.noFlickerTableLayout1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.noFlickerTableLayout1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.noFlickerTableLayout1.ColumnCount = 5;
			this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
			this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 154F));
			this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 91F));
			this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.noFlickerTableLayout1.Controls.Add(this.chart1, 0, 0);
			this.noFlickerTableLayout1.Controls.Add(this.limitSlider1, 1, 4);
			this.noFlickerTableLayout1.Controls.Add(this.panel3, 1, 0);
			this.noFlickerTableLayout1.Controls.Add(this.lblGreenPercent, 3, 0);
			this.noFlickerTableLayout1.Controls.Add(this.lblRedPercent, 3, 2);
			this.noFlickerTableLayout1.Controls.Add(this.lblGreenLabel, 2, 0);
			this.noFlickerTableLayout1.Controls.Add(this.lblRedLabel, 2, 2);
			this.noFlickerTableLayout1.Controls.Add(this.panel4, 1, 1);
			this.noFlickerTableLayout1.Controls.Add(this.panel5, 1, 2);
			this.noFlickerTableLayout1.Controls.Add(this.lblYellowPercent, 3, 1);
			this.noFlickerTableLayout1.Controls.Add(this.lblYellowLabel, 2, 1);
			this.noFlickerTableLayout1.Controls.Add(this.lblSliderHelp, 1, 3);
			this.noFlickerTableLayout1.Location = new System.Drawing.Point(30, 39);
			this.noFlickerTableLayout1.Name = "noFlickerTableLayout1";
			this.noFlickerTableLayout1.RowCount = 5;
			this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.noFlickerTableLayout1.Size = new System.Drawing.Size(801, 429);
			this.noFlickerTableLayout1.TabIndex = 16;
			// 
			// chart1
			// 
			this.chart1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			chartArea1.Area3DStyle.Enable3D = true;
			chartArea1.Area3DStyle.Inclination = 55;
			chartArea1.Area3DStyle.LightStyle = System.Windows.Forms.DataVisualization.Charting.LightStyle.Realistic;
			chartArea1.Area3DStyle.PointDepth = 160;
			chartArea1.Area3DStyle.PointGapDepth = 1000;
			chartArea1.Name = "ChartArea1";
			this.chart1.ChartAreas.Add(chartArea1);
			legend1.Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Top;
			legend1.Enabled = false;
			legend1.LegendStyle = System.Windows.Forms.DataVisualization.Charting.LegendStyle.Row;
			legend1.Name = "Legend1";
			this.chart1.Legends.Add(legend1);
			this.chart1.Location = new System.Drawing.Point(3, 3);
			this.chart1.Name = "chart1";
			this.noFlickerTableLayout1.SetRowSpan(this.chart1, 5);
			series1.ChartArea = "ChartArea1";
			series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Pie;
			series1.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			series1.Legend = "Legend1";
			series1.Name = "Series1";
			series1.SmartLabelStyle.AllowOutsidePlotArea = System.Windows.Forms.DataVisualization.Charting.LabelOutsidePlotAreaStyle.Yes;
			series1.SmartLabelStyle.MaxMovingDistance = 50D;
			series1.ToolTip = "Shows the percentage of time in each noise category";
			this.chart1.Series.Add(series1);
			this.chart1.Size = new System.Drawing.Size(490, 423);
			this.chart1.TabIndex = 3;
			this.chart1.Text = "chart1";
			// 
			// limitSlider1
			// 
			this.limitSlider1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.limitSlider1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("limitSlider1.BackgroundImage")));
			this.limitSlider1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.noFlickerTableLayout1.SetColumnSpan(this.limitSlider1, 3);
			this.limitSlider1.Location = new System.Drawing.Point(499, 377);
			this.limitSlider1.Name = "limitSlider1";
			this.limitSlider1.Size = new System.Drawing.Size(279, 49);
			this.limitSlider1.TabIndex = 15;
			// 
			// panel3
			// 
			this.panel3.BackgroundImage = global::ElreTec.Properties.Resources.green_26x26_pix;
			this.panel3.Location = new System.Drawing.Point(499, 3);
			this.panel3.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(26, 26);
			this.panel3.TabIndex = 6;
			// 
			// lblGreenPercent
			// 
			this.lblGreenPercent.AutoSize = true;
			this.lblGreenPercent.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblGreenPercent.Location = new System.Drawing.Point(693, 3);
			this.lblGreenPercent.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.lblGreenPercent.Name = "lblGreenPercent";
			this.lblGreenPercent.Size = new System.Drawing.Size(35, 16);
			this.lblGreenPercent.TabIndex = 9;
			this.lblGreenPercent.Text = "xx%";
			// 
			// lblRedPercent
			// 
			this.lblRedPercent.AutoSize = true;
			this.lblRedPercent.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblRedPercent.Location = new System.Drawing.Point(693, 86);
			this.lblRedPercent.Margin = new System.Windows.Forms.Padding(3, 8, 3, 10);
			this.lblRedPercent.Name = "lblRedPercent";
			this.lblRedPercent.Size = new System.Drawing.Size(35, 16);
			this.lblRedPercent.TabIndex = 13;
			this.lblRedPercent.Text = "xx%";
			// 
			// lblGreenLabel
			// 
			this.lblGreenLabel.AutoSize = true;
			this.lblGreenLabel.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblGreenLabel.Location = new System.Drawing.Point(539, 3);
			this.lblGreenLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.lblGreenLabel.Name = "lblGreenLabel";
			this.lblGreenLabel.Size = new System.Drawing.Size(103, 16);
			this.lblGreenLabel.TabIndex = 8;
			this.lblGreenLabel.Text = "LAeq 0-55 dB:";
			// 
			// lblRedLabel
			// 
			this.lblRedLabel.AutoSize = true;
			this.lblRedLabel.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblRedLabel.Location = new System.Drawing.Point(539, 86);
			this.lblRedLabel.Margin = new System.Windows.Forms.Padding(3, 8, 3, 10);
			this.lblRedLabel.Name = "lblRedLabel";
			this.lblRedLabel.Size = new System.Drawing.Size(119, 16);
			this.lblRedLabel.TabIndex = 12;
			this.lblRedLabel.Text = "LAeq 65-120 dB:";
			// 
			// panel4
			// 
			this.panel4.BackgroundImage = global::ElreTec.Properties.Resources.yellow_26x26_pix;
			this.panel4.Location = new System.Drawing.Point(499, 42);
			this.panel4.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(26, 26);
			this.panel4.TabIndex = 7;
			// 
			// panel5
			// 
			this.panel5.BackgroundImage = global::ElreTec.Properties.Resources.red_26x26;
			this.panel5.Location = new System.Drawing.Point(499, 81);
			this.panel5.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(26, 26);
			this.panel5.TabIndex = 7;
			// 
			// lblYellowPercent
			// 
			this.lblYellowPercent.AutoSize = true;
			this.lblYellowPercent.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblYellowPercent.Location = new System.Drawing.Point(693, 47);
			this.lblYellowPercent.Margin = new System.Windows.Forms.Padding(3, 8, 3, 10);
			this.lblYellowPercent.Name = "lblYellowPercent";
			this.lblYellowPercent.Size = new System.Drawing.Size(35, 16);
			this.lblYellowPercent.TabIndex = 11;
			this.lblYellowPercent.Text = "xx%";
			// 
			// lblYellowLabel
			// 
			this.lblYellowLabel.AutoSize = true;
			this.lblYellowLabel.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblYellowLabel.Location = new System.Drawing.Point(539, 47);
			this.lblYellowLabel.Margin = new System.Windows.Forms.Padding(3, 8, 3, 10);
			this.lblYellowLabel.Name = "lblYellowLabel";
			this.lblYellowLabel.Size = new System.Drawing.Size(111, 16);
			this.lblYellowLabel.TabIndex = 10;
			this.lblYellowLabel.Text = "LAeq 55-65 dB:";
			// 
			// lblSliderHelp
			// 
			this.lblSliderHelp.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.lblSliderHelp.AutoSize = true;
			this.noFlickerTableLayout1.SetColumnSpan(this.lblSliderHelp, 3);
			this.lblSliderHelp.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSliderHelp.Location = new System.Drawing.Point(499, 356);
			this.lblSliderHelp.Name = "lblSliderHelp";
			this.lblSliderHelp.Size = new System.Drawing.Size(167, 13);
			this.lblSliderHelp.TabIndex = 16;
			this.lblSliderHelp.Text = "Pull sliders to change limits:";
			// 
			// PieChart
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.lblTimeInterval);
			this.Controls.Add(this.noFlickerTableLayout1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.DoubleBuffered = true;
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "PieChart";
			this.Size = new System.Drawing.Size(831, 490);
			this.noFlickerTableLayout1.ResumeLayout(false);
			this.noFlickerTableLayout1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion
        
        private Chart chart1;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Panel panel4;
        private Panel panel5;
        private Label lblGreenLabel;
        private Label lblGreenPercent;
        private Label lblYellowPercent;
        private Label lblYellowLabel;
        private Label lblRedPercent;
        private Label lblRedLabel;
        private Label lblTimeInterval;
        private LimitSlider limitSlider1;
        private NoFlickerTableLayout noFlickerTableLayout1;
        private Label lblSliderHelp;
    }
}
