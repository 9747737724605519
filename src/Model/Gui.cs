/*
 * Static relay through which code asks the GUI to open a device's menu or toggle maximized mode;
 * each request reaches any subscribed handler and is otherwise dropped.
 */
namespace ElreTec.Model
{
    class Gui
    {
        public delegate void dRequestDeviceMenu(KnownDevice device);
        public static event dRequestDeviceMenu OnRequestDeviceMenu;
        public static void RequestDeviceMenu(KnownDevice device)
        {
            if (OnRequestDeviceMenu != null)
            {
                OnRequestDeviceMenu(device);
            }
        }

        public delegate void dRequestMaximize(bool maximized);
        public static event dRequestMaximize OnRequestMaximizeToggle;
        static bool _maximized = false;
        public static bool RequestMaximizeToggle()
        {
            // The state flips even with no subscriber, so the first call returns true.
            _maximized = !_maximized;
            if (OnRequestMaximizeToggle != null)
            {
                OnRequestMaximizeToggle(_maximized);
            }
            return _maximized;
        }
    }
}
