using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElreTec.Model;
using ElreTec.View;
using Xunit;

namespace Tests
{
    public class FloorPlanTests
    {
        static PictureBox Plan(FloorPlan page)
        {
            return page.Controls.OfType<PictureBox>().Single();
        }

        static PictureBox Marker(FloorPlan page)
        {
            return Plan(page).Controls.OfType<PictureBox>().Single();
        }

        /// <summary>
        /// A marker placed on the plan and linked to a known device is kept in the floor plan
        /// files, goes into a .sfp file with the image and comes back from it at the same place,
        /// showing that device's level.
        /// </summary>
        [Fact]
        public void MarkerLinkedToADeviceIsSavedToAFloorPlanFileAndLoadedBackInPlace()
        {
            string img = Common.GetFloorPlanImageName();
            string cfg = Path.Combine(Path.GetDirectoryName(img), "floorplan.bin");
            File.Delete(img);
            File.Delete(cfg);
            Common.AddKnownDevice(new KnownDevice { Name = "Floor meter", UniqueId = "4711", WirelessDeviceType = WirelessDevices.WirelessType.Mqtt });
            Common.KnownDevices.Single(d => d.UniqueId == "4711").actualLevel = 72.46f;
            string sfp = Path.Combine(Path.GetTempPath(), "floor plan " + Guid.NewGuid() + ".sfp");
            try
            {
                var page = new FloorPlan();
                var handle = page.Handle;
                ViewControlTests.Raise(Plan(page), "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 300, 200, 0));
                var placed = Marker(page).Location;
                ViewControlTests.Raise(Marker(page), "OnMouseClick", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
                var devices = Plan(page).Controls.OfType<ComboBox>().Single();
                // The user picks the device in the marker's list.
                devices.SelectedIndex = devices.Items.IndexOf("Floor meter");
                typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(devices, new object[] { EventArgs.Empty });
                Assert.Equal("Floor meter", Common.GetFloorPlanConfigList().Single().KnownDeviceName);

                // What "Save" does once an image was imported.
                Common.SaveFloorPlanImage(MeasurementImportTests.Input("plan.png"));
                Common.SaveFloorPlan(sfp);
                File.Delete(img);
                File.Delete(cfg);
                Assert.False(Common.FloorPlanConfigsExists());

                // What "Load" does: the files come back from the .sfp file and the page is set up
                // from them.
                Common.LoadFloorPlan(sfp);
                Assert.Equal(File.ReadAllBytes(MeasurementImportTests.Input("plan.png")), File.ReadAllBytes(img));
                var loaded = new FloorPlan();
                handle = loaded.Handle;
                Assert.Equal(placed, Marker(loaded).Location);
                Assert.Equal(80, Plan(loaded).Image.Width);
                typeof(FloorPlan).GetMethod("timer1_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(loaded, new object[] { null, EventArgs.Empty });
                Assert.Equal(72.46f.ToString("F01"), Plan(loaded).Controls.OfType<Label>().Single().Text);
                page.Dispose();
                loaded.Dispose();
            }
            finally
            {
                Common.RemoveKnownDevice("4711");
                File.Delete(sfp);
                File.Delete(img);
                File.Delete(cfg);
            }
        }

        /// <summary>
        /// "Pick from Map" shows the map; "Select Map" makes the shown map area the floor plan
        /// image.
        /// </summary>
        [Fact]
        public void MapAreaIsTakenAsTheFloorPlanImage()
        {
            string img = Common.GetFloorPlanImageName();
            File.Delete(img);
            var page = new FloorPlan();
            var handle = page.Handle;
            try
            {
                var pick = page.Controls.OfType<Button>().Single(b => b.Name == "btnPickFromMap");
                ViewControlTests.Raise(pick, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.Equal("Select Map", pick.Text);
                ViewControlTests.Raise(pick, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.Equal("Pick from Map", pick.Text);
                Assert.True(File.Exists(img));
                Assert.NotNull(Plan(page).Image);
            }
            finally
            {
                page.Dispose();
                File.Delete(img);
            }
        }
    }
}
