using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElreTec;
using ElreTec.Model;
using ElreTec.View;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The main window started as Program starts it, with the stand-in meter plugged in from the
    /// start (its own bus; levels every 50 ms, so a leq frame every 3 s).
    /// </summary>
    public sealed class UsbWindowFixture : IDisposable
    {
        public readonly UsbMeterFixture Usb = new UsbMeterFixture(false);
        internal readonly MainWindow Main;

        public UsbWindowFixture()
        {
            Main = new MainWindow(Usb.Dir);
            Main.Window.Page("LiveMeasurement");
        }

        public WindowDriver Window
        {
            get { return Main.Window; }
        }

        public void Dispose()
        {
            // The meter leaves no device behind for other tests.
            Window.Do(f =>
            {
                MainWindowJobs.Forget();
                return true;
            });
            Main.Dispose();
            Usb.Dispose();
        }
    }

    /// <summary>
    /// Each job that runs over USB, from the program's start with the stand-in meter plugged in,
    /// through the main window's own handlers and pages (the side menu hides most of their items for
    /// a USB meter: they are run through the handler the item calls).
    /// </summary>
    public class UsbStartTests : IClassFixture<UsbWindowFixture>
    {
        private readonly UsbWindowFixture _fx;

        public UsbStartTests(UsbWindowFixture fx)
        {
            _fx = fx;
        }

        private WindowDriver Window
        {
            get { return _fx.Window; }
        }

        /// <summary>
        /// Waits, with the window running, until the meter holds this line (it saves its state after
        /// each change).
        /// </summary>
        private void UntilHeld(string line)
        {
            Assert.True(Window.Until((f, a) => MainWindowJobs.Holds(a[0], a[1]), new[] { Path.Combine(_fx.Usb.Dir, "now.state"), line }));
        }

        [Fact]
        public void MeterPresentAtTheStartIsReadAndShownLive()
        {
            Assert.True(Window.Until(f => MainWindowJobs.Header(f) == "Meter 1, Meeting room" && MainWindowJobs.Value(f, "LAF") != "--.-"));

            Window.Click("Define Settings");
            Assert.Equal("DefineSettings", Window.Page("DefineSettings"));
            Assert.True(Window.Until(f => MainWindowJobs.Labels(f).Contains("Meter 1, Meeting room")));
            Assert.Equal("", Window.Errors());
        }

        [Fact]
        public void UnknownMeterIsRegisteredInTheConfigurationPopup()
        {
            // Forgotten, then plugged in again: the popup comes up with the meter's name and location.
            Window.Do(f => MainWindowJobs.Forget());
            _fx.Usb.Command("unplug");
            Assert.True(Window.Until(f => !LevelMeter.IsConnected));
            _fx.Usb.Command("plug");
            Assert.True(Window.Until(f => MainWindowJobs.Popup() != null && MainWindowJobs.Popup().Visible
                && MainWindowJobs.Field<TextBox>(MainWindowJobs.Popup(), "txtLocation").Text == "Meeting room", 30000));

            Window.Do(f =>
            {
                MainWindowJobs.Field<TextBox>(MainWindowJobs.Popup(), "txtLocation").Text = "Lab";
                MainWindowJobs.Field<Button>(MainWindowJobs.Popup(), "btnOk").PerformClick();
                return true;
            });

            UntilHeld(@"file 1:/name.txt = Meter 1\r\nLab");
            Assert.True(Window.Until(f => !MainWindowJobs.Popup().Visible));
            Assert.Equal("Meter 1 Lab", Window.Do(f => string.Join(" ", Common.KnownDevices.Where(d => d.UniqueId == LevelMeter.Id).Select(d => d.Name + " " + d.MeasPointName))));
            Assert.Equal("Meter 1", Window.Do(f => Common.MeasurementDatabase.GetDevices().Single(d => d.UniqueId == LevelMeter.Id).Name));
        }

        [Fact]
        public void MinuteRowsOfTheMeterAreStored()
        {
            // Not registered: its table is made with its first row.
            Window.Do(f => MainWindowJobs.Forget());
            Assert.True(Window.Until(f => MainWindowJobs.Rows(LevelMeter.Id) > 0, 30000));
        }
    }

    /// <summary>What the tests do in the main window's domain.</summary>
    static class MainWindowJobs
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Any).GetValue(owner);
        }

        internal static ConfigurationPopup Popup()
        {
            return Application.OpenForms.OfType<ConfigurationPopup>().FirstOrDefault();
        }

        /// <summary>The page beside the side menu.</summary>
        internal static Control Page(Form1 f)
        {
            var cell = f.Controls.OfType<NoFlickerTableLayout>().Single().GetControlFromPosition(1, 1);
            return cell.Controls.Count > 0 ? cell.Controls[0] : null;
        }

        internal static IEnumerable<Control> All(Control root)
        {
            return new[] { root }.Concat(root.Controls.Cast<Control>().SelectMany(All));
        }

        internal static List<string> Labels(Form1 f)
        {
            return All(Page(f)).OfType<Label>().Select(l => l.Text).ToList();
        }

        internal static string Header(Form1 f)
        {
            return All(Page(f)).OfType<Label>().First().Text;
        }

        /// <summary>The value shown beside a live page's check box.</summary>
        internal static string Value(Form1 f, string measurement)
        {
            Control box = All(Page(f)).OfType<CheckBox>().First(c => c.Text == measurement);
            return box.Parent.Controls[box.Parent.Controls.IndexOf(box) + 1].Text;
        }

        /// <summary>The meter leaves the known devices and the database.</summary>
        internal static bool Forget()
        {
            Common.RemoveKnownDevice(LevelMeter.Id);
            if (int.TryParse(LevelMeter.Id, out int id))
                Common.MeasurementDatabase.RemoveDevice("Meter 1", id);
            return true;
        }

        internal static bool Holds(string state, string line)
        {
            try
            {
                return File.ReadAllText(state).Contains(line);
            }
            catch (IOException)
            {
                return false;
            }
        }

        internal static long Rows(string id)
        {
            try
            {
                using (var db = new SQLiteConnection("Data Source=" + Path.Combine(Common.DataDir, "measurements.db")))
                {
                    db.Open();
                    using (var cmd = new SQLiteCommand("SELECT COUNT(*) FROM Device_" + int.Parse(id) + "_Slow", db))
                    {
                        return (long)cmd.ExecuteScalar();
                    }
                }
            }
            catch (SQLiteException)
            {
                return 0;
            }
        }
    }

    public sealed partial class WindowDriver
    {
        /// <summary>
        /// Runs an action on the window in its domain and hands back its answer. The action crosses
        /// the domain by value: a lambda that captures nothing.
        /// </summary>
        public T Do<T>(Func<Form1, T> action)
        {
            T answer = action(_form);
            Wait(() => false, 100);
            return answer;
        }

        public T Do<TArg, T>(Func<Form1, TArg, T> action, TArg arg)
        {
            T answer = action(_form, arg);
            Wait(() => false, 100);
            return answer;
        }

        /// <summary>Whether the condition on the window came true within the time, the window running.</summary>
        public bool Until(Func<Form1, bool> condition, int ms = 10000)
        {
            Wait(() => condition(_form), ms);
            return condition(_form);
        }

        public bool Until<TArg>(Func<Form1, TArg, bool> condition, TArg arg, int ms = 10000)
        {
            Wait(() => condition(_form, arg), ms);
            return condition(_form, arg);
        }
    }
}
