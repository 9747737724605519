// Stand-in meter: the levels it "measures", one row a tick from a text file (columns LAF, LAeq1s,
// LAS, LCpeak, LCF, LCS, LCeq1s in dB, separated by commas, semicolons or blanks; a first line that
// is not numbers is a header). The file is played in a loop; the leq values are energetic means of
// the rows played.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace StandInMeter
{
    internal class Levels
    {
        private const int History = 3600;
        private readonly float[][] _rows;
        private readonly List<float[]> _played = new List<float[]>();

        public Levels(string path, int intervalMs)
        {
            IntervalMs = intervalMs;
            _rows = File.ReadAllLines(path)
                .Select(l => l.Split(new[] { ',', ';', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                .Where(f => f.Length >= 7 && float.TryParse(f[0], NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                .Select(f => f.Take(7).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray())
                .ToArray();
            if (_rows.Length == 0)
            {
                throw new FormatException(path + ": no rows of 7 levels");
            }
            Current = _rows[0];
        }

        public int IntervalMs { get; private set; }

        /// <summary>Rows played so far.</summary>
        public long Count { get; private set; }

        public float[] Current { get; private set; }

        public float[] Next()
        {
            lock (_played)
            {
                Current = _rows[Count++ % _rows.Length];
                _played.Add(Current);
                if (_played.Count > History)
                {
                    _played.RemoveAt(0);
                }
                return Current;
            }
        }

        public float LeqA(int seconds) => Leq(seconds, 1);

        public float LeqC(int seconds) => Leq(seconds, 6);

        /// <summary>
        /// Rows of the last span whose LCpeak is above 105, 110, 115 and 120 dB.
        /// </summary>
        public byte[] PeakCounts(int seconds)
        {
            lock (_played)
            {
                var last = _played.Skip(Math.Max(0, _played.Count - seconds)).ToList();
                return new[] { 105, 110, 115, 120 }.Select(limit => (byte)Math.Min(255, last.Count(r => r[3] > limit))).ToArray();
            }
        }

        private float Leq(int seconds, int column)
        {
            lock (_played)
            {
                var last = _played.Skip(Math.Max(0, _played.Count - seconds)).ToList();
                return (float)(10 * Math.Log10(last.Average(r => Math.Pow(10, r[column] / 10))));
            }
        }
    }
}
