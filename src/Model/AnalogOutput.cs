using ElreTec.Controller;
using System;

namespace ElreTec.Model
{
    /// <summary>
    /// The meter's analog output option: two outputs, each giving one level as 0-10 V or 4-20 mA
    /// scaled over a dB range.
    /// </summary>
    public static class AnalogOutput
    {
        /// <summary>
        /// Indexes of the items "0-10V", "4-20mA" of the page's output list.
        /// </summary>
        public enum OutputType
        {
            U0_10V,
            I4_20mA
        }

        /// <summary>
        /// The configuration as the device holds it; marshalled byte for byte into a frame, so the
        /// field order and types are the device's layout (20 bytes).
        /// </summary>
        [Serializable]
        public struct Config
        {
            public Common.Measurement Out1;
            public Common.Measurement Out2;
            public OutputType outputType;
            public float minimumDB;
            public float maximumDB;
        }

        public delegate void ConfigChange(Config config);

        public static event ConfigChange OnConfigChange;

        /// <summary>
        /// Takes the configuration from the data of a device's reply and hands it to the listeners.
        /// </summary>
        public static void SetConfig(byte[] data)
        {
            Config config = AnalogInitFromBytes(data);
            if (OnConfigChange != null)
                OnConfigChange(config);
        }

        public static byte[] AnalogToBytes(Config config)
        {
            return Helpers.SerializeMessage<Config>(config);
        }

        public static Config AnalogInitFromBytes(byte[] data)
        {
            return Helpers.DeserializeMsg<Config>(data);
        }
    }
}
