/*
 * Shows the devices the program knows in a flow panel and keeps that list in step with the model.
 * The list is built from Common.KnownDevices and then from any Library.LibraryDevices whose
 * UniqueId is not among them. Static model events rebuild or extend it, and each handler first
 * moves itself onto the UI thread. Moving the mouse over an item restarts helpTimer, and its tick
 * shows a callout using the position and text that the mouse handlers left in the shared fields.
 * Device removal runs on the thread pool between confirmation dialogs, and export or import passes
 * device lists through ImportDevicesDialog and Common.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using ElreTec.Model;

namespace ElreTec.View
{
    public partial class MyDevices : UserControl
    {

        /// <summary>
        /// One callout is shared by all list items and moved to whichever item is hovered; its
        /// width is set once in the constructor.
        /// </summary>
        private Callout _helpCallout = new Callout();
        /// <summary>
        /// Screen point for the callout, written by MouseEnter and MouseMove and read by
        /// helpTimer_Tick.
        /// </summary>
        private Point _mouseAbsolutePos = new Point(0, 0);
        /// <summary>
        /// An empty value stops helpTimer_Tick from showing the callout.
        /// </summary>
        private string _helpText = "";
        /// <summary>
        /// Cleared on MouseLeave so that a tick arriving after the mouse has left shows nothing.
        /// </summary>
        private bool _mouseInside;

        #region Form stuff

        public MyDevices()
        {
            InitializeComponent();
           
            // Integer division of the panel width less 20: with the designer width of 1009 this
            // gives 989 / 4 = 247 pixels.
            _helpCallout.Width = (devicesFlow.Width - 20) / 4;


            // Must run after InitializeComponent, because it reads and fills devicesFlow.
            PopulateDevicesList();

            // These events are static, so the handlers can be called from worker threads; each one
            // checks InvokeRequired for that reason.
            Model.Common.OnKnownDeviceAdded += Common_OnKnownDeviceAdded;
            Model.Common.OnKnownDeviceRemoved += Common_OnKnownDeviceRemoved;
            Model.Common.OnKnownDeviceUpdated += Common_OnKnownDeviceUpdated;
            Model.Library.OnLibraryDevicesChanged += Library_OnLibraryDevicesChanged;
        }

   

        private void Library_OnLibraryDevicesChanged()
        {
            if (InvokeRequired)
            {
                // Invoke blocks the raising thread until the rebuild has finished on the UI
                // thread.
                this.Invoke(new Library.LibraryDevicesChanged(Library_OnLibraryDevicesChanged));
                return;
            }
            // The whole list is rebuilt rather than patched, so entries that have disappeared from
            // the library are dropped as well.
            ClearDevices();
            PopulateDevicesList();
        }
        

        private void PopulateDevicesList()
        {

            if (Common.NoiseWebService.IsLoggedIn()) lblMyDevices.Text = "My Measurement Locations (cloud)";
            else lblMyDevices.Text = "My devices (this PC)";

            foreach (KnownDevice kd in Common.KnownDevices)
            {

                // The measurement point name is preferred when it is set. AddDevice skips a text
                // that is already listed, so devices with the same display text appear only once.
                if (kd.MeasPointName != "") AddDevice(kd.MeasPointName);
                else AddDevice(kd.Name);

            }

            foreach(Library.KnownLibraryDevice libdev in Library.LibraryDevices)
            {
                // Library devices are matched to known devices by UniqueId, not by name.
                if (!Common.KnownDevices.Exists(x => x.UniqueId == libdev.UniqueId))
                {
                    AddDevice(libdev.Name);
                }
            }

        }

        private void ClearDevices()
        {
            devicesFlow.Controls.Clear();
        }

        private void AddDevice(string name)
        {

            if (!DeviceExists(name))
            {
                RemovableListItem item = new RemovableListItem();
                // With a width of 1009 each item is 989 / 3 = 329 pixels wide.
                item.Width = (this.devicesFlow.Width-20) / 3;

                // ListItem is the value passed back in delete events and read on hover, while
                // ItemText is what DeviceExists and RemoveFromList compare.
                item.ListItem = name;
                item.ItemText = name;

                item.OnDeleteItem += new RemovableListItem.DeleteItem(Item_OnDeleteItem);
                item.OnItemClicked += new RemovableListItem.ItemClicked(Item_OnItemClicked);
                item.MouseEnter += Item_MouseEnter;
                item.MouseMove += Item_Move;
                item.MouseLeave += Item_MouseLeave;

                devicesFlow.Controls.Add(item);

            }

        }

        /// <summary>
        /// Exact, case-sensitive comparison on the displayed text, checking each child in turn.
        /// </summary>
        private bool DeviceExists(string name)
        {
            foreach (Control ctrl in devicesFlow.Controls)
            {
                if ((ctrl is RemovableListItem) && ((RemovableListItem)ctrl).ItemText == name)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion


        #region Callout
        private void Item_MouseLeave(object sender, EventArgs e)
        {
            _mouseInside = false;
            _helpCallout.Hide();
        }

        private void Item_Move(object sender, MouseEventArgs e)
        {
            // The timer is restarted on every move, so the callout appears only once the mouse has
            // stayed still for one timer interval.
            helpTimer.Stop();
            helpTimer.Start();

            // Takes the cursor's X and a Y placed the callout's height plus 2 pixels above the
            // item's top edge, then converts it to screen coordinates.
            Point newLocation = ((Control)sender).PointToScreen(new Point(e.X, -2 - _helpCallout.Height));

            // Any horizontal movement hides the callout; the next tick shows it again at the new
            // point.
            if (newLocation.X != this._mouseAbsolutePos.X)
            {
                _helpCallout.Hide();
            }

            _mouseAbsolutePos = newLocation;

        }

        private void Item_MouseEnter(object sender, EventArgs e)
        {
            _mouseInside = true;
            // On entry X is the control's width rather than the cursor; the first MouseMove
            // replaces it.
            _mouseAbsolutePos = ((Control)sender).PointToScreen(new Point(this.Width, -2 - _helpCallout.Height));
            _helpCallout.Location = _mouseAbsolutePos;

            string item = (string)((RemovableListItem)sender).ListItem;
            try
            {
                // Looks the device up by Name only. An item shown under its MeasPointName, or one
                // from the library only, matches nothing: First then throws and the catch falls
                // back to showing just the name.
                KnownDevice kd = Common.KnownDevices.First(x => x.Name == item);
                _helpText = "Name: " + kd.Name + ", " + kd.MeasPointName + "\r\nDevice id: " + kd.UniqueId;
            }
            catch
            {
                _helpText = "Name: " + item;
            }
        }

        #endregion

        #region Device removal

        private void Item_OnItemClicked(object item, int count)
        {
        }

        /// <summary>
        /// Asks for confirmation, then deletes either the cloud measurement location for the
        /// login's SiteId or every known device whose Name or MeasPointName matches. A second
        /// dialog offers to remove local library measurements. In cloud mode both lists are then
        /// reloaded, and finally the item is taken off the panel. The outer catch ends the handler
        /// silently on any exception that is not caught inside.
        /// </summary>
        private async void Item_OnDeleteItem(object item)
        {

            try
            {
                string name = (string)item;

                SEdialog dialog = new SEdialog();
                dialog.Title = "Remove device " + name + "?";
                dialog.Message = "This will remove the device from the software. Proceed?";

                if (dialog.ShowDialog() == DialogResult.OK)
                {

                    try
                    {
                        // The work runs on the thread pool; after the await the method continues
                        // on the UI thread, where the later dialogs and RemoveFromList run.
                        await Task.Run(() => {
                            ProgressIndicator.DescribeAction("Deleting device...");
                            ProgressIndicator.HandleProgress(20);

                            if(Common.NoiseWebService.IsLoggedIn())
                            {
                                Common.NoiseWebService.DeleteMeasLocationName(Model.NoiseWebService.Login.SiteId, name);

                            } else
                            {
                                // The matches are copied into a list first, so the loop does not
                                // enumerate KnownDevices itself while RemoveKnownDevice runs.
                                List<KnownDevice> devs = Common.KnownDevices.Where(x => x.Name == name || x.MeasPointName == name).ToList();
                                foreach(KnownDevice d in devs) {
                                    Common.RemoveKnownDevice(d.UniqueId);

                                }

                            }

                            ProgressIndicator.HandleProgress(100);
                        });

                    } catch(Exception ex)
                    {
                        // A failure here is shown, but the method still goes on to the measurement
                        // question.
                        MessageBox.Show(ex.ToString(), "Failed");
                    }


                    // The same dialog object is reused with new text.
                    dialog.Title = "Remove measurements also?";
                    dialog.Message = "Remove all measurements from library associated with this device?";

                    if (dialog.ShowDialog() == DialogResult.OK)
                    {

                        try
                        {
                            await Task.Run(() => {
                                ProgressIndicator.HandleProgress(50);

                                ProgressIndicator.DescribeAction("Deleting measurements...");

                                // When logged in, this step does nothing beyond the progress
                                // updates.
                                if(!Common.NoiseWebService.IsLoggedIn()) {
                                    List<Library.KnownLibraryDevice> libDevs = Library.LibraryDevices.Where(x => x.Name == name || x.MeasPointName == name).ToList();
                                    foreach (Library.KnownLibraryDevice r in libDevs)
                                    {
                                        int id;
                                        // Only library devices whose UniqueId parses as an integer
                                        // are removed; for example "42" is removed and "A1" is
                                        // skipped.
                                        if (Int32.TryParse(r.UniqueId, out id))
                                        {
                                            Common.MeasurementDatabase.RemoveDevice(r.Name, id);
                                        }
                                    }
                                }

                            });



                        }
                        catch (Exception ex)
                        {
                            ProgressIndicator.HandleError(ex.Message);
                        }

                    }

                    // Only in cloud mode are the library and known devices reloaded, so that they
                    // reflect the deletion.
                    if (Common.NoiseWebService.IsLoggedIn())
                    {
                        await Task.Run(() => {
                            ProgressIndicator.DescribeAction("Refreshing device list from cloud...");
                            Library.LoadLibraryDevices();
                            Common.LoadKnownDevices();
                            Library.DeviceAdded();
                        });
                    }

                    // Removes the item directly by its text, whether or not a model event has
                    // already rebuilt the list.
                    RemoveFromList(name);

                    ProgressIndicator.HandleProgress(100);

                }
            }
            catch { }
            
        }

        private void RemoveFromList(string name)
        {
            List<Control> remove = new List<Control>();

            // Matches are collected first because removing controls inside this loop would change
            // the collection being enumerated.
            foreach (Control ctrl in devicesFlow.Controls)
            {
                if ((ctrl is RemovableListItem) && ((RemovableListItem)ctrl).ItemText == name)
                {
                    remove.Add(ctrl);
                }                
            }

            foreach (Control ctrl in remove)
            {
                devicesFlow.Controls.Remove(ctrl);
            }
        }

        /// <summary>
        /// Collects subfolders named exactly name under the PC, USB, Internal and Wireless folders
        /// of Common.DataDir. Each folder is read in its own try, so a missing or unreadable folder
        /// only skips that folder.
        /// </summary>
        private List<string> GetDirs(string name)
        {

            List<string> fol = new List<string>();

            try { 
                string datadir = Path.Combine(Common.DataDir, "PC");
                string[] dirs = Directory.GetDirectories(datadir);
                fol.AddRange(dirs.Where(x => Path.GetFileName(x) == name));
            } catch { }

            try { 
                string datadir = Path.Combine(Common.DataDir, "USB");
                string[] dirs = Directory.GetDirectories(datadir);
                fol.AddRange(dirs.Where(x => Path.GetFileName(x) == name));
            } catch { }

            try { 
                string datadir = Path.Combine(Common.DataDir, "Internal");
                string[] dirs = Directory.GetDirectories(datadir);
                fol.AddRange(dirs.Where(x => Path.GetFileName(x) == name));
            } catch { }

            try { 
                string datadir = Path.Combine(Common.DataDir, "Wireless");
                string[] dirs = Directory.GetDirectories(datadir);
                fol.AddRange(dirs.Where(x => Path.GetFileName(x) == name));
            } catch { }

            return fol;

        }

        private void RemoveMeasurements(string name)
        {

            List<string> fol = GetDirs(name);

            foreach (string dir in fol)
            {
                // Recursive delete, removing each matched folder together with all its contents.
                Directory.Delete(dir, true);
            }

        }

        #endregion

        #region Device add/remove

        /// <summary>
        /// Rebuilds the list instead of editing one item, because an update may change the text an
        /// item is shown under.
        /// </summary>
        private void Common_OnKnownDeviceUpdated(KnownDevice newDev)
        {
            if (InvokeRequired)
            {
                this.Invoke(new Common.KnownDeviceEvent(Common_OnKnownDeviceUpdated), newDev);
                return;
            }

            ClearDevices();
            PopulateDevicesList();
        }

        private void Common_OnKnownDeviceRemoved(KnownDevice newDev)
        {
            if (InvokeRequired)
            {
                this.Invoke(new Common.KnownDeviceEvent(Common_OnKnownDeviceRemoved), newDev);
                return;
            }

            ClearDevices();
            PopulateDevicesList();
        }

        private void Common_OnKnownDeviceAdded(KnownDevice newDev)
        {
            if (InvokeRequired)
            {
                this.Invoke(new Common.KnownDeviceEvent(Common_OnKnownDeviceAdded), newDev);
                return;
            }

            // Adds by Name even when the device has a MeasPointName, unlike PopulateDevicesList.
            AddDevice(newDev.Name);
        }

#endregion

        #region Tooltip help

        private void helpTimer_Tick(object sender, EventArgs e)
        {


            // The tick does nothing while the mouse is outside the items or there is no text, so
            // the timer keeps running until both hold.
            if (this._mouseInside)
            {
                if (this._helpText != "")
                {
                    _helpCallout.SetText(this._helpText);
                    _helpCallout.BringToFront();
                    _helpCallout.Show();

                    _helpCallout.Location = _mouseAbsolutePos;

                    // Stopping here shows the callout once; the next mouse move starts the timer
                    // again.
                    helpTimer.Stop();
                }
            }



        }
        #endregion

        #region Export/import functions


        private void btnExport_Click(object sender, EventArgs e)
        {
            ImportDevicesDialog dialog = new ImportDevicesDialog();
            // The export dialog is filled with all devices, and only the ones the user picks are
            // saved.
            dialog.SetExportDialog();

            dialog.LoadAllDevices();

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                SaveFileDialog saveDialog = new SaveFileDialog();
                DateTime dt = DateTime.Now;
                // The file name carries the current year, month and day without zero padding, so
                // single-digit months and days appear as one digit.
                saveDialog.FileName = "AlnoTor3 device list - " + dt.Year.ToString() + "-" +
                                        dt.Month.ToString() + "-" +
                                        dt.Day.ToString() + ".se3";

                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    ProgressIndicator.DescribeAction("Exporting device list to " + Path.GetFileName(saveDialog.FileName));
                    ProgressIndicator.HandleProgress(10);


                    try
                    {

                        // Errors from writing the file go to ProgressIndicator rather than a
                        // message box.
                        Common.SaveDeviceList(saveDialog.FileName, dialog.GetSelectedDevices());

                        ProgressIndicator.HandleProgress(100);
                    }
                    catch(Exception ex)
                    {
                        ProgressIndicator.HandleError(ex.Message);
                    }
                }


            }

        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.Filter = "SE3 device list files (*.se3)|*.se3|All files (*.*)|*.*";

            if(openDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {

                    // The file is read by the dialog itself; a read error ends up in the catch
                    // below.
                    ImportDevicesDialog dialog = new ImportDevicesDialog();

                    dialog.LoadDeviceList(openDialog.FileName);

                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        foreach (KnownDevice i in dialog.GetSelectedDevices())
                        {

                            // Each selected device is added in turn, which can raise
                            // OnKnownDeviceAdded and so add it to this list.
                            Common.AddKnownDevice(i);

                        }

                        // The task is not awaited, so the handler returns at once. The 2.5 second
                        // delay leaves the message on screen before Application.Restart is called
                        // from the background thread.
                        Task.Run(async () =>
                        {
                        
                            ProgressIndicator.DescribeAction("Device list imported. Restarting program...");
                            ProgressIndicator.HandleProgress(100);

                            await Task.Delay(2500);

                            Application.Restart();

                        });


                    }

                } catch(Exception ex)
                {
                    ProgressIndicator.HandleError(ex.Message);
                }

            }

        }




        #endregion
    }
}
