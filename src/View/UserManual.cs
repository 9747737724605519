using System;
using System.Windows.Forms;
using ElreTec.Model;

namespace ElreTec.View
{
    /// <summary>
    /// Opens the user manual: SetUrl hands the manual's location to the system's viewer.
    /// </summary>
    public class UserManual : UserControl
    {
        public void SetUrl(string url)
        {
            try
            {
                Controller.Helpers.OpenInDefaultProgram(url);
            }
            catch (Exception ex)
            {
                ProgressIndicator.HandleError("Could not open the user manual: " + ex.Message);
            }
        }
    }
}
