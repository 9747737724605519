/*
 * Lists the devices that have measurement folders from older program versions and imports the
 * ticked ones through a CsvImporter. The importer reports progress per device through a callback,
 * which is passed onto the UI thread to move one progress bar across all selected devices. The id
 * "ALL" marks the end of the import: the controls are enabled again and the library is refreshed.
 * Closing the window stops the importer.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ElreTec.Controller.Database;
using static ElreTec.Model.Library;

namespace ElreTec.View
{
    /// <summary>
    /// Imports the measurement folders of older program versions (USB, Internal, PC, Wireless
    /// under the data folder) into the measurement database, with the progress of each device.
    /// Closing the window cancels an import after the day in progress.
    /// </summary>
    public class ImportDialog : Form
    {
        private readonly CheckedListBox _list = new CheckedListBox { CheckOnClick = true };
        private readonly ProgressBar _progress = new ProgressBar();
        private readonly Label _status = new Label { Name = "lblStatus" };
        private readonly Button _import = new Button { Text = "Import" };
        private readonly CsvImporter _importer = new CsvImporter();
        /// <summary>
        /// This list is read once, when the dialog is built. List entries are added in its order,
        /// so a checked index is also an index into this list.
        /// </summary>
        private readonly List<KnownLibraryDevice> _devices = LibraryDevicesLegacy.ToList();

        public ImportDialog()
        {
            Text = "Import measurements";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            BackColor = Color.White;
            Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ClientSize = new Size(440, 440);
            var title = new Label { Text = "Import measurements", Font = new Font("Arial", 13F, FontStyle.Bold, GraphicsUnit.Point, 0), Bounds = new Rectangle(20, 15, 400, 26) };
            var message = new Label { Text = "Select the devices whose measurements of older program versions are taken into the library.", Bounds = new Rectangle(20, 45, 400, 40) };
            _list.Bounds = new Rectangle(20, 90, 400, 220);
            foreach (KnownLibraryDevice d in _devices)
                _list.Items.Add(d.Name + " (" + d.Origin + ")", true);
            _progress.Bounds = new Rectangle(20, 320, 400, 20);
            _status.Bounds = new Rectangle(20, 345, 400, 40);
            // With no older measurements, the dialog says so and Import stays disabled.
            _status.Text = _devices.Count == 0 ? "No measurements of older versions were found." : "";
            _import.Bounds = new Rectangle(240, 395, 85, 30);
            _import.Enabled = _devices.Count > 0;
            _import.Click += (s, e) => StartImport();
            var close = new Button { Text = "Close", Bounds = new Rectangle(335, 395, 85, 30) };
            close.Click += (s, e) => Close();
            Controls.AddRange(new Control[] { title, message, _list, _progress, _status, _import, close });
            FormClosing += (s, e) => _importer.Cancel();
        }

        private void StartImport()
        {
            // Builds the devices to import from the ticked entries. Nothing ticked means nothing
            // is started.
            List<KnownLibraryDevice> selected = _list.CheckedIndices.Cast<int>().Select(i => _devices[i]).ToList();
            if (selected.Count == 0)
                return;
            // The list and the Import button stay locked until the "ALL" report, so the selection
            // cannot change while `selected` is in use.
            _import.Enabled = _list.Enabled = false;
            _importer.ImportDevices(selected, (uniqueId, progress) =>
            {
                // Reports that arrive after the window is gone are dropped, since BeginInvoke
                // needs a live window handle.
                if (IsDisposed)
                    return;
                BeginInvoke((MethodInvoker)delegate
                {
                    if (uniqueId == "ALL")
                    {
                        _progress.Value = 100;
                        _status.Text = "Import finished.";
                        _import.Enabled = _list.Enabled = true;
                        // The library lists the imported devices from the database.
                        DeviceAdded();
                        return;
                    }
                    int index = selected.FindIndex(x => x.UniqueId == uniqueId);
                    // Each device counts for an equal share of the bar. Example: with 4 devices
                    // selected, the second one (index 1) at 50 % gives (100 + 50) / 4 = 37.
                    _progress.Value = (int)((index * 100 + progress) / selected.Count);
                    _status.Text = string.Format("Importing {0}: {1:0} %", selected[index].Name, progress);
                });
            });
        }
    }
}
