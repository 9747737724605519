/*
 * Checks that a cache payload made of back-to-back records decodes into topic and payload pairs.
 * Each record is a one-byte topic length, the ASCII topic, a four-byte big-endian payload length
 * and the payload. Whole records before a cut-off one are kept.
 */
using System.Linq;
using System.Text;
using ElreTec.Controller.Mqtt;
using Xunit;

namespace Tests
{
    public class MqttCacheTests
    {
        static byte[] Record(string topic, byte[] payload)
        {
            var t = Encoding.ASCII.GetBytes(topic);
            // For "se3/site/17/ns" and a 300-byte payload the record starts with 14, then the 14
            // topic bytes, then 0, 0, 1, 44 (300 = 1*256 + 44).
            return new[] { (byte)t.Length }.Concat(t)
                .Concat(new[] { (byte)(payload.Length >> 24), (byte)(payload.Length >> 16), (byte)(payload.Length >> 8), (byte)payload.Length })
                .Concat(payload).ToArray();
        }

        [Fact]
        public void CachePayloadSplitsIntoItsTopicsAndStopsAtATruncatedRecord()
        {
            // 300 bytes force a length that needs more than its low byte; the byte values wrap
            // past 255 back to 0 through 43.
            var big = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
            // The third record is cut to 10 bytes: its length byte and 9 of its 14 topic bytes.
            // The decoder must drop it and keep the two before.
            var data = Record("se3/site/17/ns", new byte[] { 1, 2, 3 })
                .Concat(Record("se3/site/17/highres", big))
                .Concat(Record("se3/site/18/ns", new byte[] { 9, 9 }).Take(10)).ToArray();

            var topics = Cache.DecodeCachePayload(data);

            Assert.Equal(new[] { "se3/site/17/ns", "se3/site/17/highres" }, topics.Select(t => t.Topic));
            Assert.Equal(new byte[] { 1, 2, 3 }, topics[0].Payload);
            Assert.Equal(big, topics[1].Payload);
        }
    }
}
