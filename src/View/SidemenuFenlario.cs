/*
 * Runs a side menu whose clicks all leave through the single OnMenuClicked event as a menu item
 * plus an optional payload. Menu buttons carry their item in Tag, set in the constructor, and
 * JumpTo reuses the same click handlers to select an item from code. Every handler except the
 * factory-setting one first calls ClearButtons to reset all highlights, then marks its own button
 * active and raises the event. Quick-setup buttons send a setup type as payload, the user-manual
 * entry sends a text chosen by the mounting variant, and the other entries send null.
 */
using ElreTec.Model;
using ElreTec.Properties;
using System;
using System.Windows.Forms;

namespace ElreTec.View
{
    public partial class SidemenuFenlario : UserControl
    {
        /// <summary>
        /// Raised with the chosen item and a payload whose type depends on the item; each raise is
        /// skipped when nobody has subscribed.
        /// </summary>
        public event Sidemenu.MenuClicked OnMenuClicked;
        private Sidemenu.MenuItems _selected;
        /// <summary>
        /// Set by ClearButtons to the item selected before the current click, because callers
        /// overwrite _selected only after clearing.
        /// </summary>
        private Sidemenu.MenuItems _lastSelected;

        public SidemenuFenlario()
        {
            InitializeComponent();
            // JumpTo and the click handlers unbox Tag as a menu item, so every MenuButton placed
            // in noFlickerTableLayout1 needs a Tag or those casts throw.
            menuButton1.Tag = Sidemenu.MenuItems.FileLive;
            menuButton2.Tag = Sidemenu.MenuItems.FileOpenLib;
            menuButton3.Tag = Sidemenu.MenuItems.FileImport;
            menuButton7.Tag = Sidemenu.MenuItems.DeviceInfo;
            menuButton8.Tag = Sidemenu.MenuItems.LightSettings;
            mbtnUserManual.Tag = Sidemenu.MenuItems.UserManual;
            mtbnAbout.Tag= Sidemenu.MenuItems.FileAbout;
            menuButton1.OnClicked += MenuItemClicked;
            menuButton2.OnClicked += MenuItemClicked;
            menuButton3.OnClicked += MenuItemClicked;
            menuButton7.OnClicked += MenuItemClicked;
            menuButton8.OnClicked += MenuItemClicked;
            mbtnUserManual.OnClicked += UserManualClicked;
            mtbnAbout.OnClicked += MenuItemClicked;
        }

        /// <summary>
        /// Selects a menu entry as if it had been clicked; items outside the listed cases do
        /// nothing.
        /// </summary>
        public void JumpTo(Sidemenu.MenuItems item)
        {
            switch (item)
            {
                case Sidemenu.MenuItems.FileLive:
                case Sidemenu.MenuItems.FileOpenLib:
                case Sidemenu.MenuItems.FileImport:
                case Sidemenu.MenuItems.DeviceInfo:
                case Sidemenu.MenuItems.LightSettings:
                    // Finds the button by its Tag rather than by field, so the first matching
                    // MenuButton in the table wins and the loop stops there.
                    foreach (Control menubtn in noFlickerTableLayout1.Controls)
                    {
                        if (menubtn is MenuButton)
                        {
                            if ((Sidemenu.MenuItems)menubtn.Tag == item)
                            {
                                MenuItemClicked(menubtn, null);
                                return;
                            }
                        }
                    }
                    break;
                case Sidemenu.MenuItems.UserManual:
                    UserManualClicked(mbtnUserManual, null);
                    break;
            }
        }

        private void UserManualClicked(object sender, EventArgs e)
        {
            ClearButtons();
            var sel = sender as MenuButton;
            sel.BackgroundImage = Resources._20x20_bag_menu_aktiv;
            _selected = (Sidemenu.MenuItems)sel.Tag;
            if (OnMenuClicked != null)
            {
                // The payload text differs by mounting variant, so subscribers get the manual that
                // fits the current device.
                if (LevelMeter.CurrentVariant == LevelMeter.MountingVariant.Fenlario)
                {
                    OnMenuClicked(_selected, "https://manuals.example/headset-variant");
                }
                else
                {
                    OnMenuClicked(_selected, "https://manuals.example/standard-variant");
                }
            }
        }

        private void MenuItemClicked(object sender, EventArgs e)
        {
            ClearButtons();
            var sel = sender as MenuButton;
            sel.BackgroundImage = Resources._20x20_bag_menu_aktiv;
            _selected = (Sidemenu.MenuItems)sel.Tag;
            if (OnMenuClicked != null)
            {
                OnMenuClicked(_selected, null);
            }
        }

        /// <summary>
        /// Quick-setup clicks do not change _selected, so after one of them _lastSelected equals
        /// _selected.
        /// </summary>
        private void ClearButtons()
        {
            _lastSelected = _selected;
            foreach (Control subBtn in noFlickerTableLayout1.Controls)
            {
                if (subBtn is MenuButton)
                {
                    // Clearing to null removes the active highlight that the click handlers set as
                    // the background image.
                    subBtn.BackgroundImage = null;
                }
            }
            btnNoisy.BackgroundImage = Resources._212x26_knap_pasiv;
            btnNormal.BackgroundImage = Resources._212x26_knap_pasiv;
            btnQuiet.BackgroundImage = Resources._212x26_knap_pasiv;
            btnQuickHelp.BackgroundImage = Resources._26x26_knap_pasiv;
        }

        private void btnNoisy_Click(object sender, EventArgs e)
        {
            ClearButtons();
            btnNoisy.BackgroundImage = Resources._212x26_knap_aktiv;
            if (OnMenuClicked != null)
            {
                // The payload here is a QuickSetupType rather than text, so subscribers must cast
                // by item.
                OnMenuClicked(Sidemenu.MenuItems.FenlarioQuickSetup, FenlarioQuickSetup.QuickSetupType.Noisy);
            }
        }

        private void btnNormal_Click(object sender, EventArgs e)
        {
            ClearButtons();
            btnNormal.BackgroundImage = Resources._212x26_knap_aktiv;
            if (OnMenuClicked != null)
            {
                OnMenuClicked(Sidemenu.MenuItems.FenlarioQuickSetup, FenlarioQuickSetup.QuickSetupType.Normal);
            }
        }

        private void btnQuiet_Click(object sender, EventArgs e)
        {
            ClearButtons();
            btnQuiet.BackgroundImage = Resources._212x26_knap_aktiv;
            if (OnMenuClicked != null)
            {
                OnMenuClicked(Sidemenu.MenuItems.FenlarioQuickSetup, FenlarioQuickSetup.QuickSetupType.Quiet);
            }
        }

        private void btnQuickHelp_Click(object sender, EventArgs e)
        {
            ClearButtons();
            btnQuickHelp.BackgroundImage = Resources._26x26_knap_aktiv;
            if (OnMenuClicked != null)
            {
                OnMenuClicked(Sidemenu.MenuItems.FenlarioQuickGuide, null);
            }
        }

        /// <summary>
        /// Unlike the other handlers this leaves all highlights unchanged, since it never calls
        /// ClearButtons.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (OnMenuClicked != null)
            {
                OnMenuClicked(Sidemenu.MenuItems.FactoryConfig, null);
            }
        }
    }
}
