/*
 * Holds a fixed table of named three-colour gradients and looks them up by name. Each entry stores
 * two gradient colours around a base colour. The table is static and shared by every caller, so
 * changing an entry's settable colours affects all later lookups.
 */
using System.Drawing;
using System.Collections.Generic;
using System.Linq;

namespace ElreTec.Controller.Reporting
{
    public class Gradients
    {
        /// <summary>
        /// Names must stay unique, since lookup returns only the first match; the Lden entries back
        /// the five value bands in ColumnChart.
        /// </summary>
        private static List<Gradient> _gradients = new List<Gradient>() 
        { 
            new Gradient("Black", Color.FromArgb(000, 000, 000), Color.FromArgb(155, 155, 155), Color.FromArgb(100, 100, 100)), //Black
            new Gradient("Green", Color.FromArgb(000, 164, 060), Color.FromArgb(071, 188, 096), Color.FromArgb(036, 129, 066)), //Green
            new Gradient("Yellow", Color.FromArgb(255, 221, 109), Color.FromArgb(255, 246, 182), Color.FromArgb(236, 178, 000)), //Yellow
            new Gradient("Red", Color.FromArgb(235, 018, 023), Color.FromArgb(255, 140, 143), Color.FromArgb(210, 054, 057)),    //Red
            new Gradient("LdenGreen", Color.FromArgb(194,255,102), Color.FromArgb(116,227,27), Color.FromArgb(194,255,102)),   //LdenGreen
            new Gradient("LdenYellow", Color.FromArgb(255, 255, 102), Color.FromArgb(205, 209, 29), Color.FromArgb(255, 255, 10)), //LdenYellow
            new Gradient("LdenOrange", Color.FromArgb(255,194,102), Color.FromArgb(191,146,27), Color.FromArgb(255,194,102)),  //LdenOrange
            new Gradient("LdenRed", Color.FromArgb(255,133,102), Color.FromArgb(191,66,23), Color.FromArgb(255,133,102)), //LdenRed
            new Gradient("LdenPurple", Color.FromArgb(194,133,224), Color.FromArgb(151,29,191), Color.FromArgb(194,133,224)) //LdenPurple
        };

        /// <summary>
        /// Uses an exact, case-sensitive match on Description; an unknown name returns null rather
        /// than throwing.
        /// </summary>
        public static Gradient GradientFromName(string name)
        {
            return _gradients.FirstOrDefault(x => x.Description == name);
        }
        public class Gradient
        {
            /// <summary>
            /// Argument order is first gradient colour, base colour, then second gradient colour.
            /// </summary>
            public Gradient(string desc, Color g1, Color b, Color g2)
            {
                Gradient1 = g1;
                Base = b;
                Gradient2 = g2;
                Description = desc;
            }

            public Color Gradient1 { get; set; }
            public Color Base { get; set; }
            public Color Gradient2 { get; set; }
            public string Description { get; set; }
        }
    }
}
