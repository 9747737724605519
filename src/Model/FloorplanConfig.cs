using System;

namespace ElreTec.Model
{
    /// <summary>
    /// One device marker on the floor-plan image, kept in floorplan.bin.
    /// </summary>
    [Serializable]
    public class FloorplanConfig
    {
        public string KnownDeviceName { get; set; }

        /// <summary>
        /// Pixel position of the marker on the image.
        /// </summary>
        public int PosX { get; set; }
        public int PosY { get; set; }
    }
}
