/*
 * Models one protocol frame (socket, property, payload length and a fixed 60-byte payload) and
 * converts it to and from a flat byte array with those fields in that order.
 */
using System;

namespace ElreTec.Controller.UsbProtocol
{
    public class CommandFrame
    {
        public const int maxDataLength = 60;

        public byte  socket;
        public byte  property;
        public byte  dataLength;
        public byte[] data = new byte[maxDataLength];

        public byte[] GetBytes()
        {
            // The 3 header bytes and 60 payload bytes fill 63 of the 64 bytes, so the last byte
            // always stays zero.
            byte[] fullFrame = new byte[64];
            fullFrame[0] = socket;
            fullFrame[1] = property;
            fullFrame[2] = dataLength;
            Array.Copy(data, 0, fullFrame, 3, maxDataLength);
            return fullFrame;
        }

        public void InitWithBytes(byte[] initBytes)
        {
            socket = initBytes[0];
            property = initBytes[1];
            dataLength = initBytes[2];
            // The input must hold at least 63 bytes, or Array.Copy throws.
            Array.Copy(initBytes, 3, data, 0, maxDataLength);
            // NO CRC Check
        }
    }
}
