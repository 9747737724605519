using ElreTec.Controller.UsbProtocol;
using static ElreTec.Model.Common;
using System;
using System.Text;

namespace ElreTec.Controller.GenericProtocol
{
    public class GenericProtocol
    {
       

        /// <summary>
        /// Builds the 64-byte HID report that sets a meter's clock to dt.
        /// </summary>
        public byte[] SetTimeRaw(DateTime dt)
        {

            DateTime now = DateTime.Now;


            // make time data
            BoardTime t = new BoardTime();
            CommandFrame cFrame = new CommandFrame();

            cFrame.socket = 12;
            cFrame.property = 132;

            // Stored as years since 2000, so 2024 becomes 24. Years outside 2000–2255 wrap in the
            // byte cast.
            t.Year = (byte)(dt.Year - 2000);
            t.Month = (byte)dt.Month;
            t.Day = (byte)dt.Day;
            t.Hour = (byte)dt.Hour;
            t.Minute = (byte)dt.Minute;
            t.Second = (byte)dt.Second;

            // NOW serialize it for USB tx.
            byte[] packedTime = Helpers.SerializeMessage<BoardTime>(t);

            Array.Copy(packedTime, cFrame.data, packedTime.Length);
            cFrame.dataLength = (byte)packedTime.Length;
            byte[] bytesToSend = cFrame.GetBytes();

            byte[] byte64 = new byte[64];
            byte64[0] = 1; // This is ignored and used by the windows USB driver to say this is HID data.

            // The report keeps only the first 63 bytes of the frame after the leading byte.
            Array.Copy(bytesToSend, 0, byte64, 1, 63);

            return byte64;
        }
    }
}
