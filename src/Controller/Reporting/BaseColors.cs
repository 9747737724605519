using System.Collections.Generic;
using System.Drawing;

namespace ElreTec
{
    /// <summary>
    /// Gives each series or device name its own colour: names get the colours of the palette in
    /// the order they are first asked for, and keep them until ClearHistory. It stands in the
    /// ElreTec namespace because the reports, the library view and the live chart all use it.
    /// </summary>
    public static class BaseColors
    {
        public static readonly Color[] Colors =
        {
            Color.FromArgb(031, 119, 180),
            Color.FromArgb(255, 127, 014),
            Color.FromArgb(044, 160, 044),
            Color.FromArgb(214, 039, 040),
            Color.FromArgb(148, 103, 189),
            Color.FromArgb(140, 086, 075),
            Color.FromArgb(227, 119, 194),
            Color.FromArgb(127, 127, 127),
            Color.FromArgb(188, 189, 034),
            Color.FromArgb(023, 190, 207),
            Color.FromArgb(000, 000, 128),
            Color.FromArgb(128, 128, 000)
        };

        private static readonly List<string> _history = new List<string>();

        public static Color GetColor(this string name)
        {
            lock (_history)
            {
                int index = _history.IndexOf(name);
                if (index < 0)
                {
                    _history.Add(name);
                    index = _history.Count - 1;
                }
                return Colors[index % Colors.Length];
            }
        }

        /// <summary>
        /// Forgets the names, so the next chart hands out the colours from the start again.
        /// </summary>
        public static void ClearHistory()
        {
            lock (_history)
            {
                _history.Clear();
            }
        }
    }
}
