/*
 * Checks the analog output settings both ways: a config is packed into the meter's 20-byte layout
 * (five 4-byte fields) and unpacked back unchanged, then the same bytes arrive as a meter reply
 * and must reach the static OnConfigChange event as an equal config.
 */
using System;
using System.Linq;
using ElreTec.Controller.UsbProtocol;
using ElreTec.Controller.UsbSockets;
using ElreTec.Model;
using Xunit;

namespace Tests
{
    public class AnalogOutputTests
    {
        [Fact]
        public void AnalogConfigSurvivesItsDeviceBytesAndTheUsbReply()
        {
            var config = new AnalogOutput.Config
            {
                Out1 = Common.Measurement.laeq1s,
                Out2 = Common.Measurement.leq15min,
                outputType = (AnalogOutput.OutputType)1,
                minimumDB = 30,
                maximumDB = 110
            };

            // The device's layout: two measurement codes, the output type, then the two levels.
            byte[] raw = AnalogOutput.AnalogToBytes(config);
            Assert.Equal(20, raw.Length);
            Assert.Equal((int)Common.Measurement.leq15min, BitConverter.ToInt32(raw, 4));
            Assert.Equal(1, BitConverter.ToInt32(raw, 8));
            Assert.Equal(110f, BitConverter.ToSingle(raw, 16));
            Assert.Equal(config, AnalogOutput.AnalogInitFromBytes(raw));

            // The meter's answer to a config request: socket 14, property set|config.
            var frame = new CommandFrame();
            // Three header bytes plus the 20 config bytes make 23, and zeros pad the frame to 64
            // bytes.
            frame.InitWithBytes(new byte[] { 14, 0x82, 20 }.Concat(raw).Concat(new byte[64 - 23]).ToArray());
            AnalogOutput.Config? received = null;
            AnalogOutput.ConfigChange handler = c => received = c;
            // The event is static, so the handler is removed in the finally block; otherwise it
            // would stay attached for later tests.
            AnalogOutput.OnConfigChange += handler;
            try
            {
                // The socket's Id matches the frame's first byte, 14.
                new AnalogSocket(null) { Id = 14 }.ParseMessage(frame);
            }
            finally
            {
                AnalogOutput.OnConfigChange -= handler;
            }
            Assert.Equal(config, received);
        }
    }
}
