using System.Windows.Forms;

namespace ElreTec.View
{
    /// <summary>
    /// Button that raises DoubleClick (and MouseDoubleClick) as well as Click; a plain Button
    /// turns a double click into two clicks.
    /// </summary>
    public class DoubleClickButton : Button
    {
        public DoubleClickButton()
        {
            SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true);
        }
    }
}
