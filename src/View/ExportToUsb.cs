using System.Drawing;
using System.Windows.Forms;

namespace ElreTec.View
{
    /// <summary>
    /// Export of the connected meter's settings to a USB stick: Export asks the main window to
    /// save the settings (FileSaveConfig), which writes config.bin into the folder the user
    /// chooses. A meter given the stick copies the settings from it.
    /// </summary>
    public class ExportToUsb : SettingsPage
    {
        public event Sidemenu.MenuClicked OnMenuClicked;

        public ExportToUsb() : base("Export settings to USB", false)
        {
            AddContent(new Label
            {
                Text = "Insert a USB stick, press Export and choose the stick (or a folder on it). The light, night, log, display " +
                    "and analog output settings read from the connected meter are saved there as config.bin.",
                AutoSize = true,
                MaximumSize = new Size(900, 0)
            });
            Configure.Title = "Export";
            Configure.Click += (s, e) => OnMenuClicked?.Invoke(Sidemenu.MenuItems.FileSaveConfig, null);
        }
    }
}
