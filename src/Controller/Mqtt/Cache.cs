/*
 * Decodes a cache payload into topic and payload records. Each record holds a one-byte topic
 * length, that many ASCII topic bytes, a four-byte big-endian payload length, and then the
 * payload. A record that runs past the end stops decoding, and the records read so far are
 * returned.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ElreTec.Controller.Mqtt
{
    public class Cache
    {
        public class CachedTopic
        {
            public string Topic { get; set; }
            public byte[] Payload { get; set; }
        }
        public static List<CachedTopic> DecodeCachePayload(byte[] data)
        {
            List<CachedTopic> l = new List<CachedTopic>();

            int index = 0;
            while (index < data.Length)
            {
                int topicLen = data[index++];
                if (topicLen > data.Length - index)
                {
                    break;
                }
                string topicStr = UTF8Encoding.ASCII.GetString(data, index, topicLen);
                index += topicLen;
                if (data.Length - index < 4)
                {
                    break;
                }
                // Bytes 00 00 01 02 give 258. A first byte of 0x80 or more makes the value
                // negative, which ends decoding.
                int payloadLen = data[index++] << 24;
                payloadLen |= data[index++] << 16;
                payloadLen |= data[index++] << 8;
                payloadLen |= data[index++];
                if (payloadLen < 0 || payloadLen > data.Length - index)
                {
                    break;
                }
                byte[] payload = data.Skip(index).Take(payloadLen).ToArray();
                index += payloadLen;
                l.Add(new CachedTopic() { Topic = topicStr, Payload = payload });
            }
            return l;
        }



    }
}
