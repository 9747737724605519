using System.Windows.Forms;

namespace ElreTec.View
{
    public partial class MenuDropDown
    {
        /// <summary>
        /// An Interfaces.PopupMenu asks its host to close it with ItemClicked(-1, null) (close
        /// button, focus lost); its other ItemClicked calls are its own choices.
        /// </summary>
        partial void WatchPopup(Form popup, bool watch)
        {
            var menu = popup as Interfaces.PopupMenu;
            if (menu == null)
                return;
            if (watch)
                menu.ItemClicked += HostedItemClicked;
            else
                menu.ItemClicked -= HostedItemClicked;
        }
    }
}
