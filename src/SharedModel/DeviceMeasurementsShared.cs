using System;
using System.Collections.Generic;

namespace SharedModel
{
    /// <summary>
    /// One device's slow measurements over a date range, as the cloud service sends them
    /// (BinaryFormatter, gzip).
    /// </summary>
    [Serializable]
    public class DeviceMeasurementsShared
    {
        public List<SoundMeterMessurementDataLong> MeasurementsLong { get; set; }
    }

    /// <summary>
    /// One minute row of a device: levels in dB and the LCpeak counts above 105-120 dB.
    /// </summary>
    [Serializable]
    public class SoundMeterMessurementDataLong
    {
        public DateTime DateTime { get; set; }
        public double LAeq1sMax { get; set; }
        public double LASmax { get; set; }
        public double LCpeak { get; set; }
        public double LAeq1min { get; set; }
        public double LAeq15min { get; set; }
        public double LAeq60min { get; set; }
        public int LCpeak105dBCount { get; set; }
        public int LCpeak110dBCount { get; set; }
        public int LCpeak115dBCount { get; set; }
        public int LCpeak120dBCount { get; set; }
    }
}
