// Replacement of the M2Mqtt (GnatMQ) broker class that the main window creates: instead of a broker
// of its own it runs Debian's mosquitto (package mosquitto) on the MQTT port while started.
using System.Diagnostics;
using System.IO;

namespace uPLibrary.Networking.M2Mqtt
{
    /// <summary>
    /// A local MQTT broker on port 1883 (Common.MqttLocalHost). Started without a configuration
    /// file, mosquitto listens on the loopback addresses only and lets clients in without credentials.
    /// </summary>
    public class MqttBroker
    {
        const int Port = 1883;
        Process _mosquitto;

        public void Start()
        {
            string program = File.Exists("/usr/sbin/mosquitto") ? "/usr/sbin/mosquitto" : "mosquitto";
            _mosquitto = Process.Start(new ProcessStartInfo(program, "-p " + Port) { UseShellExecute = false });
        }

        public void Stop()
        {
            if (_mosquitto != null && !_mosquitto.HasExited)
            {
                _mosquitto.Kill();
                _mosquitto.WaitForExit();
            }
            _mosquitto = null;
        }
    }
}
