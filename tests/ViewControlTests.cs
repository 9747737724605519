/*
 * Tests drive the view controls as a user would, without a real mouse. They call the protected On*
 * handlers through reflection, read SidemenuBasic's private MenuDropDown fields by name, and find
 * menu labels by their text. Every event a control raises is appended to a list, so each assertion
 * checks both which events fired and in what order. The last test shows a real form and runs its
 * message loop until two animations finish or five seconds pass.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElreTec.View;
using Xunit;

namespace Tests
{
    public class ViewControlTests
    {
        /// <summary>
        /// Data values for the four items that SideMenu adds. The first argument of each recorded
        /// OnMenuClick is compared against these values.
        /// </summary>
        enum Menu { Live, Library, Wireless, Manual }

        /// <summary>Raises a protected On* method, as the user's click on the control does.</summary>
        internal static void Raise(Control c, string method, EventArgs e)
        {
            // The lookup is on typeof(Control), so it finds handlers that Control declares. Invoke
            // still dispatches virtually, so the control's own override runs. A misspelt name
            // makes GetMethod return null, and Invoke then throws.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        static Label Item(MenuDropDown mdd, string text)
        {
            // Searches exactly one level down: the dropdown's child controls, then their Label
            // children. A label placed directly on the dropdown, or nested deeper, is not found.
            // First throws when no label has exactly this text; if several match, the earliest in
            // control order wins.
            return mdd.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<Label>()).First(l => l.Text == text);
        }

        static MenuDropDown SideMenu(List<object[]> clicks)
        {
            // The height of 33 is the closed header height. The other tests compare against it
            // after a menu closes.
            var mdd = new MenuDropDown { Size = new System.Drawing.Size(260, 33) };
            mdd.AddMenuItem("Live measurement", Menu.Live);
            mdd.AddMenuItem("Library", Menu.Library);
            mdd.AddMenuItem("Wireless", Menu.Wireless);
            mdd.AddMenuItem("User manual", Menu.Manual);
            // Each click is stored as an [item, data] pair, in the order it was raised.
            mdd.OnMenuClick += (item, data) => clicks.Add(new[] { item, data });
            return mdd;
        }

        static MenuDropDown Field(SidemenuBasic menu, string name)
        {
            // Reads the private field by its exact name. A wrong name makes GetField return null,
            // and the chain fails instead of returning null.
            return (MenuDropDown)typeof(SidemenuBasic).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(menu);
        }

        [Fact]
        public void SideMenuItemClickRaisesItsMenuItemUnlessDisabledOrHidden()
        {
            var menu = new SidemenuBasic();
            var clicks = new List<Sidemenu.MenuItems>();
            menu.OnMenuClicked += (item, data) => clicks.Add(item);

            // Clicks the labels inside the private dropdowns. Only the first and last should reach
            // OnMenuClicked.
            Raise(Item(Field(menu, "mddSetup"), "My devices"), "OnClick", EventArgs.Empty);
            Raise(Item(Field(menu, "mddSetup"), "Wireless"), "OnClick", EventArgs.Empty);      // disabled
            Raise(Item(Field(menu, "mddAdvanced"), "Wireless"), "OnClick", EventArgs.Empty);   // hidden
            Raise(Item(Field(menu, "mddMeasurement"), "Library"), "OnClick", EventArgs.Empty);

            // The label text does not name the reported value: "Library" in the measurement menu
            // comes back as FileOpenLib. The disabled and hidden "Wireless" items add nothing.
            Assert.Equal(new List<Sidemenu.MenuItems> { Sidemenu.MenuItems.MyDevices, Sidemenu.MenuItems.FileOpenLib }, clicks);
        }

        [Fact]
        public void SideMenuJumpToGoesToTheOneItemThatHoldsTheMenuItem()
        {
            var menu = new SidemenuBasic();
            var clicks = new List<Sidemenu.MenuItems>();
            menu.OnMenuClicked += (item, data) => clicks.Add(item);

            // JumpTo is given a MenuItems value and must raise OnMenuClicked with that same value,
            // once per call.
            menu.JumpTo(Sidemenu.MenuItems.FileLive);
            menu.JumpTo(Sidemenu.MenuItems.Email);

            Assert.Equal(new List<Sidemenu.MenuItems> { Sidemenu.MenuItems.FileLive, Sidemenu.MenuItems.Email }, clicks);
        }

        [Fact]
        public void SelectingByIndexOrDataAndJumpToChooseTheItemOfThatMenuOnly()
        {
            var clicks = new List<object[]>();
            var mdd = SideMenu(clicks);
            // Wireless is disabled first, so the JumpTo to it further down is expected to do
            // nothing.
            mdd.MenuItemEnabled(Menu.Wireless, false);

            // Position 0 is Live, the first item added. Position 7 is past the four items, and it
            // must be ignored rather than throw.
            mdd.SelectMenuItem(0);
            mdd.SelectMenuItem(Menu.Library);
            mdd.SelectMenuItem(7);                // no such position
            mdd.JumpTo(Menu.Wireless);            // disabled
            // Data that matches no item in this dropdown adds nothing.
            mdd.JumpTo("not in this menu");
            mdd.JumpTo(Menu.Manual);

            // Only three of the six calls reach OnMenuClick: Live, Library and Manual, in that
            // order.
            Assert.Equal(new object[] { Menu.Live, Menu.Library, Menu.Manual }, clicks.Select(c => c[0]));
        }

        [Fact]
        public void HeaderClickOpensAndClosesAndReportsTheNewStateButOpenMenuAndCloseMenuDoNot()
        {
            var clicks = new List<object[]>();
            var mdd = SideMenu(clicks);
            var changes = new List<object[]>();
            mdd.OnMenuDropDownChange += (item, data) => changes.Add(new[] { item, data });
            // The height before any click is taken as the closed height.
            int closed = mdd.Height;

            // A left click at (5, 5) lies inside the 33-pixel header. The first click opens the
            // menu and the second closes it.
            Raise(mdd, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            int open = mdd.Height;
            Raise(mdd, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            // OpenMenu and CloseMenu change the height but must not raise OnMenuDropDownChange.
            // That is why only two changes are expected.
            mdd.OpenMenu();
            mdd.CloseMenu();

            Assert.True(open > closed);
            Assert.Equal(closed, mdd.Height);
            // The second argument carries the new open state, true and then false. The first
            // argument is always the dropdown itself.
            Assert.Equal(new object[] { true, false }, changes.Select(c => c[1]));
            Assert.All(changes, c => Assert.Same(mdd, c[0]));
        }

        [Fact]
        public void HostedDropDownClosesTheMenuWithMinusOneAndPassesOnItsOtherChoices()
        {
            var mdd = new MenuDropDown { Size = new System.Drawing.Size(400, 33) };
            var slider = new LaeqSlider();
            // The slider becomes the content of the dropdown. Its own choices are then passed on
            // through the dropdown's events.
            mdd.MenuControl = slider;
            var clicks = new List<object>();
            var changes = new List<object>();
            var values = new List<int>();
            mdd.OnMenuClick += (item, data) => clicks.Add(data);
            mdd.OnMenuDropDownChange += (item, open) => changes.Add(open);
            slider.OnLaeqValueChange += v => values.Add(v);
            // Opening first lets the later close show up as one change to false, with the height
            // going back to 33.
            mdd.OpenMenu();

            var trackBar = slider.Controls.OfType<TrackBar>().Single();
            // Moving the bar reports through OnLaeqValueChange. The value it reports, 1, is not
            // the bar position.
            trackBar.Value = 3;                              // LAF, LAS, LAeq,1s, LAeq,1min
            // Calls the protected DropDown.HandleClick(int, object) overload, picked by its
            // parameter types, with -1 and null to close the hosted menu.
            typeof(ElreTec.Interfaces.DropDown).GetMethod("HandleClick", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(int), typeof(object) }, null).Invoke(slider, new object[] { -1, null });

            // The chosen value is reported once, reaches OnMenuClick as its data, and the close is
            // reported as a single false.
            Assert.Equal(new[] { 1 }, values);
            Assert.Equal(new object[] { 1 }, clicks);
            Assert.Equal(new object[] { false }, changes);
            Assert.Equal(33, mdd.Height);
        }

        [Fact]
        public void LowResolutionDevicesOfferOnlyMinuteAveragesAndAPerSecondChoiceFallsBackToOneMinute()
        {
            var slider = new LaeqSlider();
            var values = new List<int>();
            slider.OnLaeqValueChange += v => values.Add(v);
            // Sends 0 first, so a later change is seen against a known starting choice.
            slider.SetValue(0, sendEvent: true);

            // SetLowResIntervals moves the current choice to 1 without raising OnLaeqValueChange.
            // Only 0 and 60 are recorded.
            slider.SetLowResIntervals();
            var trackBar = slider.Controls.OfType<TrackBar>().Single();
            Assert.Equal(1, slider.CurrentValue);
            // The last position on the reduced bar reports 60.
            trackBar.Value = trackBar.Maximum;

            Assert.Equal(new[] { 0, 60 }, values);
        }

        [Fact]
        public void CheckBoxClickTogglesAndOnlyARealChangeIsReported()
        {
            var chk = new SEcheckBox();
            int changed = 0;
            chk.CheckedChanged += (s, e) => changed++;

            // The click toggles the box to checked, which counts one change. Setting true again
            // counts nothing. Setting false counts the second change.
            Raise(chk, "OnClick", EventArgs.Empty);
            chk.Checked = true;
            chk.Checked = false;

            Assert.False(chk.Checked);
            Assert.Equal(2, changed);
        }

        [Fact]
        public void SlideEndsAtTheGivenLeftEdgeAndThenCallsBack()
        {
            var form = new Form { Width = 400, Height = 200 };
            var label = new Label { Left = 57, Width = 100 };
            var other = new Label { Left = 57, Width = 100 };
            form.Controls.Add(label);
            form.Controls.Add(other);
            // The form is shown so the controls can be animated. Application.DoEvents in the loop
            // below keeps the form's messages flowing while the test waits.
            form.Show();
            bool done = false;

            // Both slides run at once. The loop waits for the callback and for the other label to
            // be hidden, or gives up after 5000 ms.
            Animations.SlideToLeftAndHide(other);
            Animations.SlideFromRight(label, 38, () => done = true);
            var sw = Stopwatch.StartNew();
            while ((!done || other.Visible) && sw.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            }
            form.Close();

            Assert.True(done);
            // The label started at 57 and must stop exactly at the given left edge of 38.
            Assert.Equal(38, label.Left);
            Assert.False(other.Visible);
        }
    }
}
