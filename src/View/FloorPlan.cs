/*
 * Shows a floor plan picture and lets the user drop markers on it, link each marker to a known
 * device, and watch that device's level as the marker's colour and label. Each marker is three
 * controls on pictureBox1: a PictureBox, a hidden ComboBox and a Label. These sit at the same
 * index in floorPlanItemList, comboList and labelList, and knownList holds the linked device name
 * at that index, so every add and remove touches all four lists together. Linking stores a
 * FloorplanConfig with the marker's bottom-centre point, which Load_And_Setup_Floorplan feeds back
 * into PlaceFloorPlanPoint to rebuild the markers. A one-second timer recolours the markers, and
 * map pick mode replaces the picture with a snapshot of a GMap view.
 */
namespace ElreTec.View
{
    using GMap.NET.MapProviders;
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using System.Linq;
    using System.Collections.Generic;
    using ElreTec.Model;
    using ElreTec.Properties;
    using GMap.NET;
    using GMap.NET.WindowsForms;

    public class FloorPlan : UserControl
    {
        public FloorPlan()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent because placing markers and setting the image both
            // use pictureBox1; the list fields already exist, since field initializers run before
            // the constructor body.
            Load_And_Setup_Floorplan();
        }

        // Placer floorplanpoint med givne x og y kalibrering
        private void PlaceFloorPlanPoint(int x, int y, string deviceName)
        {
            // (x, y) is the point the marker's bottom centre should sit on. The icon size chosen
            // by icon_selection (1 gives 76 by 95, any other value 60 by 86) drives the clamping
            // and offsets below.
            PictureBox floorplanPoint = new PictureBox();
            ComboBox cbItem = new ComboBox();
            Label levelLabel = new Label();

            int width;
            int height;
            if (icon_selection == 1)
            {
                width = 76;     // 38 * 2
                height = 95;
            }
            else
            {
                width = 60;
                height = 86;    // 43 * 2
            }

            // Clamp x so the marker stays inside pictureBox1 horizontally and y so its top is not
            // above the top edge, then turn the bottom-centre point into the top-left Location.
            // With the 60 by 86 icon, a click at (10, 40) becomes (30, 86) and the Location (0,
            // 0); a click at (500, 300) gives Location (470, 214).
            if (x < width / 2)
            {
                x = width / 2;
            }

            if (x > pictureBox1.Width - width / 2)
            {
                x = pictureBox1.Width - width / 2;
            }

            //Set the Y coordinates to the bottom of the point
            if (y < height)
            {
                y = height;
            }

            x = x - (width / 2);
            y = y - height;

            floorplanPoint.Size = new Size(width, height);
            if (icon_selection == 1)
                floorplanPoint.Image = Resources.floorplan_1_neutral;
            else
                floorplanPoint.Image = Resources.floorplan_2_neutral;
            floorplanPoint.Location = new Point(x, y);
            floorplanPoint.Anchor = AnchorStyles.Right;
            floorplanPoint.Visible = true;
            floorplanPoint.SendToBack();
            floorplanPoint.MouseClick += floorplan_MouseClick;
            floorplanPoint.MouseDoubleClick += new MouseEventHandler(floorplan_MouseDoubleClick);
            // All three controls get the same name in Tag, and every handler finds a marker by
            // matching its ComboBox's Tag, so this name must not change afterwards.
            floorplanPoint.Tag = deviceName;
            floorplanPoint.BackColor = Color.Transparent; 

            //levelLabel specs
            if (icon_selection == 1)
            {
                // Label offsets are measured from the marker's top-left corner and differ per icon
                // set.
                levelLabel.Location = new Point(x + 5, y + 6);
                levelLabel.Font = new Font("Verdana", 10F, FontStyle.Bold);
            }
            else
            {
                levelLabel.Location = new Point(x + 12, y + 50);
                levelLabel.Font = new Font("Verdana", 8F, FontStyle.Bold);
            }
            levelLabel.AutoSize = true;
            levelLabel.BringToFront();
            levelLabel.Text = "";
            levelLabel.Tag = deviceName;
            levelLabel.BorderStyle = BorderStyle.None;
            levelLabel.TextAlign = ContentAlignment.TopLeft;
            levelLabel.MouseDoubleClick += new MouseEventHandler(floorplan_MouseDoubleClick);
            if (icon_selection == 1)
                levelLabel.BackColor = Color.FromArgb(255, 255, 255);
            else
                levelLabel.BackColor = Color.FromArgb(217, 217, 217);

            //Dropdown specs
            int cbWidth = 200;

            // From here x and y hold the marker's top-left corner. x is clamped to 100..858 so the
            // 200-pixel list centred on it stays within 0..958, and when the marker's top is below
            // 408 the list is raised 200 pixels; for example y 420 puts the list top at 220 plus
            // the icon height.
            if (x < cbWidth / 2)
            {
                x = cbWidth / 2;
            }

            if (x > (958 - cbWidth / 2))
            {
                x = 958 - cbWidth / 2;
            }

            if (y > 408)
            {
                y = y - 200;
            }


            // Index 0 is always "Remove": the right-click rebuild also puts it first, and
            // cbItem_SelectedIndexChanged treats index 0 as removal.
            cbItem.Items.Add("Remove");

            // The left edge x - 100 + width/2 centres the list under the marker: with x 470 and
            // width 60 it spans 400 to 600, centred on the marker's centre at 500, and its top is
            // the marker's bottom.
            cbItem.Location = new Point(x - (cbWidth / 2) + width / 2, y + height);
            cbItem.Size = new Size(cbWidth, 21);
            cbItem.Hide();
            // Only the user's pick links or removes: Mono's ComboBox also selects the item that
            // matches its text ("Remove") when it drops down.
            cbItem.SelectionChangeCommitted += new EventHandler(cbItem_SelectedIndexChanged);
            cbItem.GotFocus += new EventHandler(cbo_GotFocus);
            cbItem.Tag = deviceName;
            cbItem.Font = new System.Drawing.Font("Arial", 10F);

            // All four lists grow by one at the same index here; that shared index is how the
            // handlers reach a marker's picture, list, label and device name.
            comboList.Add(cbItem);

            knownList.Add(deviceName);
            labelList.Add(levelLabel);

            floorPlanItemList.Add(floorplanPoint);
            pictureBox1.Controls.Add(floorplanPoint);
            pictureBox1.Controls.Add(cbItem);
            pictureBox1.Controls.Add(levelLabel);
        }


        /// <summary>
        /// Only the picture changes; markers and configs stay, and the file name is kept so Save
        /// can hand it to Common.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "Image files (*.bmp;*.jpg;*.png)|*.bmp;*.jpg;*.png|All files (*.*)|*.*";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
                pictureBox1.Image = LoadBitmapUnlocked(openFileDialog1.FileName);
                pictureBox1.SendToBack();
                // Save the name to the settings
                floorplanPictureFilename = openFileDialog1.FileName;
            }
        }

        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Clicks on existing markers go to their own handlers, so this fires only on the
        /// background. Each new marker gets a fresh "Unconfigured N" name, N starting at 1, so
        /// placeholder names don't collide.
        /// </summary>
        private void pictureBox1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                string newName = "Unconfigured " + _unconfed.ToString();
                PlaceFloorPlanPoint(e.X, e.Y, newName);
                _unconfed++;
            }
        }

        /// <summary>
        /// Finds the marker's index through its ComboBox Tag, then the device whose name is
        /// knownList at that index; with several matches the last one wins. A marker matching no
        /// known device only has its list hidden.
        /// </summary>
        private void floorplan_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Control control = (Control)sender;
                string this_deviceName = (string)control.Tag;
                int idx = comboList.FindIndex(x => (string)x.Tag == this_deviceName);

                ComboBox cb1 = comboList.ElementAt(idx);
                cb1.Hide();

                KnownDevice knownDevice = null;
                foreach (KnownDevice device in ElreTec.Model.Common.KnownDevices)
                {
                    if (device.Name == knownList.ElementAt(idx))
                    {
                        knownDevice = device;
                    }
                }

                if (knownDevice != null)
                {
                    ElreTec.Model.Common.GoBackToFloorPlan = true;
                    ElreTec.Model.Gui.RequestDeviceMenu(knownDevice);
                }
            }
        }

        /// <summary>
        /// A marker that matches no known device gets its list rebuilt from the current devices on
        /// each right click, so devices added since placement appear. A linked marker reopens its
        /// existing list.
        /// </summary>
        private void floorplan_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Control control = (Control)sender;
                string this_deviceName = (string)control.Tag;
                int idx = comboList.FindIndex(x => (string)x.Tag == this_deviceName);

                ComboBox cb1 = comboList.ElementAt(idx);

                KnownDevice knownDevice = null;
                foreach (KnownDevice device in ElreTec.Model.Common.KnownDevices)
                {
                    if (device.Name == knownList.ElementAt(idx))
                    {
                        knownDevice = device;
                    }
                }

                if (knownDevice == null)
                {
                    // Remove all items but remove
                    cb1.Items.Clear();
                    cb1.Items.Add("Remove");
                    cb1.SelectedText = "Remove";
                    foreach (KnownDevice device in ElreTec.Model.Common.KnownDevices)
                    {
                        // Only devices of WirelessType Mqtt are offered for linking.
                        if (device.WirelessDeviceType == ElreTec.Model.WirelessDevices.WirelessType.Mqtt)
                        {
                            cb1.Items.Add(device.Name);
                        }
                    }

                }
                cb1.Show();
                cb1.DroppedDown = true;
            }
        }



        /// <summary>
        /// Nothing is written unless a floor plan image name is set, even if the dialog is
        /// confirmed. The config list and image go to Common before the .sfp file at the chosen
        /// path is written.
        /// </summary>
        private void btnFloorPlanSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "AlnoTor Floorplan Files (*.sfp)|*.sfp";
            saveFileDialog1.RestoreDirectory = true;

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                if (floorplanPictureFilename != "")
                {
                    // Save floorplan
                    ElreTec.Model.Common.SaveFloorPlanConfigList(floorPlanConfigList);
                    ElreTec.Model.Common.SaveFloorPlanImage(floorplanPictureFilename);
                    ElreTec.Model.Common.SaveFloorPlan(saveFileDialog1.FileName);
                }
            }

        }

        
        /// <summary>
        /// Old markers are removed first, because Load_And_Setup_Floorplan only adds controls and
        /// would leave the old ones on the picture.
        /// </summary>
        private void btnFloorPlanLoad_Click(object sender, EventArgs e)
        {

            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            openFileDialog1.Filter = "AlnoTor Floorplan Files (*.sfp)|*.sfp";
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Remove old items
                RemoveItemsFromMap();
                ElreTec.Model.Common.LoadFloorPlan(openFileDialog1.FileName);
                //Load and setup the full floorplan
                Load_And_Setup_Floorplan();
            }
        }

        /// <summary>
        /// The button's MouseUp handler swaps between this method and btnPickFromMap_Select, and
        /// each checks the Text. The zoom buttons' MouseUp also reaches this method, but while the
        /// text reads "Select Map" it does nothing.
        /// </summary>
        private void btnPickFromMap_Click(object sender, MouseEventArgs e)
        {
            if (btnPickFromMap.Text == "Pick from Map")
            {
                // Markers and their configs are cleared because the picture is about to be
                // replaced.
                RemoveItemsFromMap();

                pictureBox1.Controls.Add(gMapControl1);
                gMapControl1.MapProvider = GoogleMapProvider.Instance;
                // The map is placed inside pictureBox1 at a fixed starting position, with tiles
                // fetched from the server and cached.
                GMap.NET.GMaps.Instance.Mode = GMap.NET.AccessMode.ServerAndCache;
                gMapControl1.Position = new PointLatLng(48.8589507, 2.2775175);

                btnPickFromMap.BackgroundImage = Resources._212x26_knap_aktiv;
                
                btnPickFromMap.Text = "Select Map";
                btnPickFromMap.MouseUp -= new MouseEventHandler(btnPickFromMap_Click);
                btnPickFromMap.MouseUp += new MouseEventHandler(btnPickFromMap_Select);

                btnZoomOut.Visible = true;
                btnZoomIn.Visible = true;
            }
        }

        private void btnPickFromMap_Select(object sender, MouseEventArgs e)
        {
            if (btnPickFromMap.Text == "Select Map")
            {
                // The visible map area becomes the floor plan. It is saved as JPEG to the floor
                // plan image path (through a stream, as GDI+ under Mono opens no path with
                // backslashes) and reloaded through LoadBitmapUnlocked so the file is not left
                // locked.
                Image img = gMapControl1.ToImage();

                floorplanPictureFilename = ElreTec.Model.Common.GetFloorPlanImageName();
                using (System.IO.Stream file = System.IO.File.Create(floorplanPictureFilename))
                    img.Save(file, ImageFormat.Jpeg);
                pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
                pictureBox1.Image = LoadBitmapUnlocked(floorplanPictureFilename);
                pictureBox1.SendToBack();

                btnPickFromMap.BackgroundImage = Resources._212x26_menu_pasiv;
                btnPickFromMap.Text = "Pick from Map";
                btnPickFromMap.MouseUp -= new MouseEventHandler(btnPickFromMap_Select);
                btnPickFromMap.MouseUp += new MouseEventHandler(btnPickFromMap_Click);

                pictureBox1.Controls.Remove(gMapControl1);
                btnZoomOut.Visible = false;
                btnZoomIn.Visible = false;
            }
        }


        /// <summary>
        /// Runs only on the user's commit. Index 0 removes the marker and returns before anything
        /// is saved; any other pick links the marker to that device name.
        /// </summary>
        private void cbItem_SelectedIndexChanged(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            string this_deviceName = (string)control.Tag;
            // The ComboBox Tag keeps the creation name even after linking, so this lookup still
            // finds the marker later.
            int idx = comboList.FindIndex(x => (string)x.Tag == this_deviceName);
            ElreTec.DebugTools.DebugLog.Log("idx = " + idx.ToString());

            // Get position
            int itemIdx = comboList[idx].SelectedIndex;
            PictureBox floorplanPoint = floorPlanItemList.ElementAt(idx);
            floorplanPoint.BackColor = Color.Transparent;

            // Save position
            ComboBox combo1 = comboList.ElementAt(idx);
            Label levelLabel1 = labelList.ElementAt(idx);

            if ( combo1.SelectedIndex == 0)
            {
                RemoveItemFromMap(idx);
                return;
            }
            else
            {
                FloorplanConfig floorplanConfig = new FloorplanConfig();
                
                if ((floorplanConfig != null) && (comboList[idx].SelectedItem.ToString() != null))
                {
                    floorplanConfig.KnownDeviceName = comboList[idx].SelectedItem.ToString();
                    // The point the marker was placed at (its bottom centre), as placing it again
                    // expects.
                    Point tempPnt = floorplanPoint.Location + new Size(floorplanPoint.Width / 2, floorplanPoint.Height);
                    floorplanConfig.PosX = tempPnt.X;
                    floorplanConfig.PosY = tempPnt.Y;
                    // Updating knownList is what lets timer1_Tick and the double-click find the
                    // device; the Tags keep the old name.
                    knownList[idx] = floorplanConfig.KnownDeviceName;
                    floorPlanConfigList.Add(floorplanConfig);
                    combo1.Hide();
                }
            }
            // The whole config list is saved after each link.
            Model.Common.SaveFloorPlanConfigList(floorPlanConfigList);
        }




        /// <summary>
        /// Every second, each marker whose name matches a device starts from green. It turns red
        /// when actualLevel is above LedConfigYellow.LowLevel, or yellow when it is only above
        /// LedConfigGreen.LowLevel. With a yellow low of 50 and a green low of 20, 60 gives red, 30
        /// yellow and 10 green.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (floorPlanItemList.Count() > 0)
            {
                for (int idx = 0; idx < knownList.Count(); idx++)
                {
                    foreach (KnownDevice device in Common.KnownDevices)                    
                    {
                        if (device.Name == knownList[idx])
                        {
                            if (icon_selection == 1)
                                floorPlanItemList[idx].Image = Resources.floorplan_1_green;
                            else
                                floorPlanItemList[idx].Image = Resources.floorplan_2_green;

                            if (device.actualLevel > device.LedConfigYellow.LowLevel)
                            {
                                if (icon_selection == 1)
                                    floorPlanItemList[idx].Image = Resources.floorplan_1_red;
                                else
                                    floorPlanItemList[idx].Image = Resources.floorplan_2_red;
                            }
                            else if (device.actualLevel > device.LedConfigGreen.LowLevel)
                            {
                                if (icon_selection == 1)
                                    floorPlanItemList[idx].Image = Resources.floorplan_1_yellow;
                                else
                                    floorPlanItemList[idx].Image = Resources.floorplan_2_yellow;
                            }
                            labelList[idx].BringToFront();
                            // "F01" gives one decimal, so 12.34 shows as "12.3". Markers with no
                            // matching device keep their image and an empty label.
                            labelList[idx].Text = device.actualLevel.ToString("F01");
                        }
                    }
                }
            }
            // The picture is repainted on every tick, even with no markers.
            pictureBox1.Invalidate();
        }


        /// <summary>
        /// Opens the list as soon as it gets focus, so a single click shows the items.
        /// </summary>
        private void cbo_GotFocus(object sender, EventArgs e)
        {
            ComboBox comboBoxSender = sender as ComboBox;
            comboBoxSender.DroppedDown = true;
        }


        /// <summary>
        /// Loads an image file into a new Bitmap and unlocks the file.
        /// </summary>
        /// <param name="file_name">The name of the bitmap file.</param>
        /// <returns></returns>
        private Bitmap LoadBitmapUnlocked(string file_name)
        {
            // new Bitmap(bm_temp) copies the pixels into a bitmap that needs neither the stream
            // nor the file. Both can then be closed by the using blocks, leaving the file free to
            // be overwritten, as btnPickFromMap_Select does.
            try
            {
                // Load the file and get the bitmap's size. Read through a stream: GDI+ under Mono
                // opens no path with backslashes.
                using (System.IO.Stream stream = System.IO.File.OpenRead(file_name))
                using (Bitmap bm_temp = new Bitmap(stream))
                {
                    return new Bitmap(bm_temp);
                }
            }
            catch (Exception ex)
            {
                // Any failure, a missing file included, surfaces as a plain Exception with the
                // original message appended.
                throw new Exception(
                    "Could not read the Image file. " + ex.Message);
            }
        }

        /// <summary>
        /// Builds one marker per saved config at its stored point, but only when Common reports
        /// saved configs. PlaceFloorPlanPoint leaves floorPlanConfigList alone, so this loop adds
        /// no duplicates; the image loads only when its name is non-empty.
        /// </summary>
        private void Load_And_Setup_Floorplan()
        {
            // Clear acts on whatever list the field holds, at first the one read from
            // Common.FloorPlanConfigList.
            floorPlanConfigList.Clear();
            //Load Floorplan file and create floorplan items from it
            if (ElreTec.Model.Common.FloorPlanConfigsExists())
            {
                floorPlanConfigList = ElreTec.Model.Common.GetFloorPlanConfigList();
                floorplanPictureFilename = ElreTec.Model.Common.GetFloorPlanImageName();

                foreach (FloorplanConfig cfg in floorPlanConfigList)
                {
                    PlaceFloorPlanPoint(cfg.PosX, cfg.PosY, cfg.KnownDeviceName);
                }

                if (floorplanPictureFilename != "")
                {
                    pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
                    pictureBox1.Image = LoadBitmapUnlocked(floorplanPictureFilename);
                    pictureBox1.SendToBack();
                }
            }


        }

        private void RemoveItemsFromMap()
        {
            // Walks from the last index down because RemoveItemFromMap shifts later entries in
            // every list, and going upward would skip items.
            for (int idx = comboList.Count() - 1; idx >= 0; idx--)
            {
                RemoveItemFromMap(idx);
            }
        }
        /// <summary>
        /// Out-of-range indexes are ignored. All four marker lists lose the same index, so they
        /// stay aligned.
        /// </summary>
        private void RemoveItemFromMap(int idx)
        {
            if (idx < comboList.Count())
            {
                ElreTec.DebugTools.DebugLog.Log("RemoveItemFromMap - idx = " + idx.ToString());

                PictureBox floorplanPoint = floorPlanItemList.ElementAt(idx);
                ComboBox combo1 = comboList.ElementAt(idx);
                Label levelLabel1 = labelList.ElementAt(idx);
                // The config index is found before knownList.RemoveAt because the lookup reads
                // knownList[idx]; only the first config with that name is removed.
                int cfgIdx = floorPlanConfigList.FindIndex(c => c.KnownDeviceName == knownList[idx]);

                combo1.Hide();
                pictureBox1.Controls.Remove(floorplanPoint);
                pictureBox1.Controls.Remove(combo1);
                pictureBox1.Controls.Remove(levelLabel1);
                if (floorPlanItemList.Count() > 0) floorPlanItemList.RemoveAt(idx);
                if (comboList.Count() > 0) comboList.RemoveAt(idx);
                if (knownList.Count() > 0) knownList.RemoveAt(idx);
                if (labelList.Count() > 0) labelList.RemoveAt(idx);
                if (cfgIdx >= 0) floorPlanConfigList.RemoveAt(cfgIdx);
                
            }

        }




        /// <summary>
        /// Zoom steps by one, up to 18, the designer's MaxZoom.
        /// </summary>
        private void btnZoomIn_Click(object sender, EventArgs e)
        {
            if (gMapControl1.Zoom < 18)
            {
                gMapControl1.Zoom += 1;
            }
        }

        private void btnZoomOut_Click(object sender, EventArgs e)
        {
            if (gMapControl1.Zoom > 1)
            {
                gMapControl1.Zoom -= 1;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: timer1 starts enabled with a 1000 ms interval, the zoom buttons start
        /// hidden, and their MouseUp is also wired to btnPickFromMap_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblMyDevices = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.helpTimer = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.gMapControl1 = new GMap.NET.WindowsForms.GMapControl();
            this.btnZoomOut = new System.Windows.Forms.Button();
            this.btnZoomIn = new System.Windows.Forms.Button();
            this.btnPickFromMap = new System.Windows.Forms.Button();
            this.btnFloorPlanLoad = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnFloorPlanSave = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(58)))), ((int)(((byte)(69)))), ((int)(((byte)(76)))));
            this.panel3.Location = new System.Drawing.Point(29, 530);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1010, 3);
            this.panel3.TabIndex = 55;
            // 
            // lblMyDevices
            // 
            this.lblMyDevices.Font = new System.Drawing.Font("Verdana", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMyDevices.Location = new System.Drawing.Point(27, 0);
            this.lblMyDevices.Name = "lblMyDevices";
            this.lblMyDevices.Size = new System.Drawing.Size(328, 67);
            this.lblMyDevices.TabIndex = 54;
            this.lblMyDevices.Text = "Floor Plan";
            this.lblMyDevices.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(58)))), ((int)(((byte)(69)))), ((int)(((byte)(76)))));
            this.panel2.Location = new System.Drawing.Point(30, 70);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1010, 1);
            this.panel2.TabIndex = 53;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(58)))), ((int)(((byte)(69)))), ((int)(((byte)(76)))));
            this.panel1.Location = new System.Drawing.Point(30, 70);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1009, 3);
            this.panel1.TabIndex = 57;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // gMapControl1
            // 
            this.gMapControl1.Bearing = 0F;
            this.gMapControl1.CanDragMap = true;
            this.gMapControl1.DragButton = System.Windows.Forms.MouseButtons.Left;
            this.gMapControl1.EmptyTileColor = System.Drawing.Color.Navy;
            this.gMapControl1.GrayScaleMode = false;
            this.gMapControl1.HelperLineOption = GMap.NET.WindowsForms.HelperLineOptions.DontShow;
            this.gMapControl1.LevelsKeepInMemory = 5;
            this.gMapControl1.Location = new System.Drawing.Point(0, 0);
            this.gMapControl1.MarkersEnabled = true;
            this.gMapControl1.MaxZoom = 18;
            this.gMapControl1.MinZoom = 2;
            this.gMapControl1.MouseWheelZoomEnabled = true;
            this.gMapControl1.MouseWheelZoomType = GMap.NET.MouseWheelZoomType.MousePositionAndCenter;
            this.gMapControl1.Name = "gMapControl1";
            this.gMapControl1.NegativeMode = false;
            this.gMapControl1.PolygonsEnabled = false;
            this.gMapControl1.RetryLoadTile = 0;
            this.gMapControl1.RoutesEnabled = false;
            this.gMapControl1.ScaleMode = GMap.NET.WindowsForms.ScaleModes.Integer;
            this.gMapControl1.SelectedAreaFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(65)))), ((int)(((byte)(105)))), ((int)(((byte)(225)))));
            this.gMapControl1.ShowTileGridLines = false;
            this.gMapControl1.Size = new System.Drawing.Size(1069, 609);
            this.gMapControl1.TabIndex = 62;
            this.gMapControl1.Zoom = 2D;
            // 
            // btnZoomOut
            // 
            this.btnZoomOut.BackgroundImage = global::ElreTec.Properties.Resources.btnZoomOut;
            this.btnZoomOut.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnZoomOut.FlatAppearance.BorderSize = 0;
            this.btnZoomOut.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gray;
            this.btnZoomOut.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnZoomOut.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnZoomOut.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnZoomOut.ForeColor = System.Drawing.Color.White;
            this.btnZoomOut.Location = new System.Drawing.Point(462, 550);
            this.btnZoomOut.Margin = new System.Windows.Forms.Padding(0, 20, 3, 3);
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Size = new System.Drawing.Size(40, 40);
            this.btnZoomOut.TabIndex = 81;
            this.btnZoomOut.UseVisualStyleBackColor = true;
            this.btnZoomOut.Visible = false;
            this.btnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
            this.btnZoomOut.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnPickFromMap_Click);
            // 
            // btnZoomIn
            // 
            this.btnZoomIn.BackgroundImage = global::ElreTec.Properties.Resources.btnZoomIn;
            this.btnZoomIn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnZoomIn.FlatAppearance.BorderSize = 0;
            this.btnZoomIn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gray;
            this.btnZoomIn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnZoomIn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnZoomIn.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnZoomIn.ForeColor = System.Drawing.Color.White;
            this.btnZoomIn.Location = new System.Drawing.Point(419, 550);
            this.btnZoomIn.Margin = new System.Windows.Forms.Padding(0, 20, 3, 3);
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Size = new System.Drawing.Size(40, 40);
            this.btnZoomIn.TabIndex = 81;
            this.btnZoomIn.UseVisualStyleBackColor = true;
            this.btnZoomIn.Visible = false;
            this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
            this.btnZoomIn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnPickFromMap_Click);
            // 
            // btnPickFromMap
            // 
            this.btnPickFromMap.BackgroundImage = global::ElreTec.Properties.Resources._212x26_menu_pasiv;
            this.btnPickFromMap.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnPickFromMap.FlatAppearance.BorderSize = 0;
            this.btnPickFromMap.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gray;
            this.btnPickFromMap.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnPickFromMap.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnPickFromMap.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPickFromMap.ForeColor = System.Drawing.Color.White;
            this.btnPickFromMap.Location = new System.Drawing.Point(224, 550);
            this.btnPickFromMap.Margin = new System.Windows.Forms.Padding(0, 20, 3, 3);
            this.btnPickFromMap.Name = "btnPickFromMap";
            this.btnPickFromMap.Size = new System.Drawing.Size(192, 40);
            this.btnPickFromMap.TabIndex = 81;
            this.btnPickFromMap.Text = "Pick from Map";
            this.btnPickFromMap.UseVisualStyleBackColor = true;
            this.btnPickFromMap.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnPickFromMap_Click);
            // 
            // btnFloorPlanLoad
            // 
            this.btnFloorPlanLoad.BackgroundImage = global::ElreTec.Properties.Resources._212x26_menu_pasiv;
            this.btnFloorPlanLoad.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnFloorPlanLoad.FlatAppearance.BorderSize = 0;
            this.btnFloorPlanLoad.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gray;
            this.btnFloorPlanLoad.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnFloorPlanLoad.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnFloorPlanLoad.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFloorPlanLoad.ForeColor = System.Drawing.Color.White;
            this.btnFloorPlanLoad.Location = new System.Drawing.Point(653, 550);
            this.btnFloorPlanLoad.Margin = new System.Windows.Forms.Padding(0, 20, 3, 3);
            this.btnFloorPlanLoad.Name = "btnFloorPlanLoad";
            this.btnFloorPlanLoad.Size = new System.Drawing.Size(192, 40);
            this.btnFloorPlanLoad.TabIndex = 80;
            this.btnFloorPlanLoad.Text = "Load";
            this.btnFloorPlanLoad.UseVisualStyleBackColor = true;
            this.btnFloorPlanLoad.Click += new System.EventHandler(this.btnFloorPlanLoad_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(32, 79);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(1008, 448);
            this.pictureBox1.TabIndex = 79;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            this.pictureBox1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseClick);
            // 
            // btnFloorPlanSave
            // 
            this.btnFloorPlanSave.BackgroundImage = global::ElreTec.Properties.Resources._212x26_menu_pasiv;
            this.btnFloorPlanSave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnFloorPlanSave.FlatAppearance.BorderSize = 0;
            this.btnFloorPlanSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gray;
            this.btnFloorPlanSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnFloorPlanSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnFloorPlanSave.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFloorPlanSave.ForeColor = System.Drawing.Color.White;
            this.btnFloorPlanSave.Location = new System.Drawing.Point(848, 550);
            this.btnFloorPlanSave.Margin = new System.Windows.Forms.Padding(0, 20, 3, 3);
            this.btnFloorPlanSave.Name = "btnFloorPlanSave";
            this.btnFloorPlanSave.Size = new System.Drawing.Size(192, 40);
            this.btnFloorPlanSave.TabIndex = 78;
            this.btnFloorPlanSave.Text = "Save";
            this.btnFloorPlanSave.UseVisualStyleBackColor = true;
            this.btnFloorPlanSave.Click += new System.EventHandler(this.btnFloorPlanSave_Click);
            // 
            // btnImport
            // 
            this.btnImport.BackgroundImage = global::ElreTec.Properties.Resources._212x26_menu_pasiv;
            this.btnImport.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnImport.FlatAppearance.BorderSize = 0;
            this.btnImport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gray;
            this.btnImport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnImport.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnImport.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnImport.ForeColor = System.Drawing.Color.White;
            this.btnImport.Location = new System.Drawing.Point(29, 550);
            this.btnImport.Margin = new System.Windows.Forms.Padding(0, 20, 3, 3);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(192, 40);
            this.btnImport.TabIndex = 78;
            this.btnImport.Text = "Import Floor Plan Image";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // FloorPlan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnZoomOut);
            this.Controls.Add(this.btnZoomIn);
            this.Controls.Add(this.btnPickFromMap);
            this.Controls.Add(this.btnFloorPlanLoad);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnFloorPlanSave);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.lblMyDevices);
            this.Controls.Add(this.panel2);
            this.Name = "FloorPlan";
            this.Size = new System.Drawing.Size(1069, 609);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Device name per marker, at the same index as the other marker lists; unlinked markers
        /// hold their "Unconfigured N" name.
        /// </summary>
        public System.Collections.Generic.List<string> knownList = new System.Collections.Generic.List<string>();

        //Internal "List"
        List<FloorplanConfig> floorPlanConfigList = ElreTec.Model.Common.FloorPlanConfigList;
        /// <summary>
        /// Marker pictures, index-aligned with comboList, labelList and knownList.
        /// </summary>
        List<PictureBox> floorPlanItemList = new List<PictureBox>();
        List<ComboBox> comboList = new List<ComboBox>();
        List<Label> labelList = new List<Label>();

        /// <summary>
        /// Read from Common when the control is built, replaced on import, map pick and load, and
        /// checked for empty before saving or loading the picture.
        /// </summary>
        string floorplanPictureFilename = ElreTec.Model.Common.GetFloorPlanImageName();
        /// <summary>
        /// 1 picks the larger icon set; any other value, the default 0 included, picks the second
        /// set.
        /// </summary>
        private int icon_selection;
        /// <summary>
        /// Next number for placeholder names. It only grows, so a removed marker's number is never
        /// reused.
        /// </summary>
        private int _unconfed = 1;

        #region Designer variables

        private System.ComponentModel.IContainer components;
        private Panel panel3;
        private Label lblMyDevices;
        private Panel panel2;
        private System.Windows.Forms.Timer helpTimer;
        private Panel panel1;
        private Button btnImport;
        private PictureBox pictureBox1;
        private Button btnFloorPlanSave;
        private System.Windows.Forms.Timer timer1;
        private Button btnFloorPlanLoad;
        private Button btnPickFromMap;
        private GMapControl gMapControl1;
        private Button btnZoomIn;
        private Button btnZoomOut;
        #endregion
    }
}
