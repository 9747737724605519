/*
 * Builds the statistics block of a report PDF as a boxed iTextSharp table. Create stacks a title
 * cell, a min/max/average block and a peak-count block in a two-column table, and the border
 * widths of the three cells combine into one outline. Both inner blocks use the same eleven-column
 * grid, whose narrow 0.1 columns hold empty spacer cells. Fonts are loaded once per instance from
 * Arial in the system fonts folder.
 */
using System;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using static ElreTec.Model.Library;


namespace ElreTec.Controller.Reporting
{
    public class StatisticsTable
    {
        private Font _font;
        private Font _fontTitle;

        public StatisticsTable()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            // Arial is loaded from the Windows fonts folder with CP1252 encoding and not embedded;
            // construction fails if that file cannot be read.
            _font = new Font(iTextSharp.text.pdf.BaseFont.CreateFont(folder + "\\arial.ttf", BaseFont.CP1252, false), 8);
            _fontTitle = new Font(iTextSharp.text.pdf.BaseFont.CreateFont(folder + "\\arial.ttf", BaseFont.CP1252, false), 10);
        }

        /// <summary>
        /// Wraps a nested table in a padded cell whose side borders come from the arguments,
        /// letting Create draw only the edges each part of the outline needs.
        /// </summary>
        private PdfPCell CellWithVSpace(PdfPTable table, int borderLeft, int borderRight, int borderTop, int borderBottom, int colspan = 1)
        {
            int padding = 5;
            PdfPCell result = new PdfPCell(table)
            {
                Colspan = colspan,
                BorderWidth = 0,
                PaddingTop = padding,
                PaddingBottom = padding,
                PaddingRight = padding,
                PaddingLeft = padding,
                BorderWidthLeft = borderLeft,
                BorderWidthRight = borderRight,
                BorderWidthTop = borderTop,
                BorderWidthBottom = borderBottom
            };
            return result;
        }
        public PdfPTable Create(string name, MeasurementCollection measurements, MeasurementCollection lcPeak, DateTime start, DateTime end)
        {
            PdfPTable result = new PdfPTable(2);

            result.AddCell(CellTitle(name));
            // Left and right borders only; the title cell above draws the top and the peaks cell
            // below adds the bottom, closing the box.
            result.AddCell(CellWithVSpace(CellMinMaxAvg(measurements, start, end), 1, 1, 0, 0, 2));
            result.AddCell(CellWithVSpace(CellPeaks(lcPeak), 1, 1, 0, 1, 2));

            return result;

        }

        private PdfPCell CellTitle(string name)
        {
            PdfPCell result = new PdfPCell(new Phrase(name, _fontTitle))
            {
                Colspan = 2,
                BorderWidth = 0,
                HorizontalAlignment = 1,
                BorderWidthTop = 1,
                BorderWidthLeft = 1,
                BorderWidthRight = 1
            };
            return result;
        }

        /// <summary>
        /// Min, max and average are 0 when the collection has no values, so an empty period prints
        /// 0.0 rather than failing. The average comes from LEQ.TotalLAeq, not an arithmetic mean.
        /// </summary>
        private PdfPTable CellMinMaxAvg(MeasurementCollection measurements, DateTime start, DateTime end)
        {
            double max = 0;
            double min = 0;
            double avg = 0;
            if (measurements.Yvalues.Length != 0)
            {
                max = measurements.Yvalues.Max();
                min = measurements.Yvalues.Min();
                avg = new LEQ().TotalLAeq(measurements.Yvalues.ToList());
            }
            int space = 2;

            PdfPCell titleMin = new PdfPCell(new Phrase(measurements.Type.TypeDescription() + ",min:", _font)) { Colspan = 2, BorderWidth = 0 };
            PdfPCell valueMin = new PdfPCell(new Phrase(string.Format("{0:0.0}", min), _font)) { BorderWidth = 1};
            PdfPCell unitMin = new PdfPCell(new Phrase(measurements.Type.UnitFromMeasurement(), _font)) { BorderWidth = 0 };

            PdfPCell titleMax = new PdfPCell(new Phrase(measurements.Type.TypeDescription() + ",max:", _font)) { Colspan = 2, BorderWidth = 0 };
            PdfPCell valueMax = new PdfPCell(new Phrase(string.Format("{0:0.0}", max), _font)) { BorderWidth = 1 };
            PdfPCell unitMax = new PdfPCell(new Phrase(measurements.Type.UnitFromMeasurement(), _font)) { BorderWidth = 0 };

            PdfPCell titleAvg = new PdfPCell(new Phrase(measurements.Type.TypeDescription() + ",avg:", _font)) { Colspan = 2, BorderWidth = 0 };
            PdfPCell valueAvg = new PdfPCell(new Phrase(string.Format("{0:0.0}", avg), _font)) { BorderWidth = 1};
            PdfPCell unitAvg = new PdfPCell(new Phrase(measurements.Type.UnitFromMeasurement(), _font)) { BorderWidth = 0 };

            // Eleven weighted columns: each row fills five with title (span 2), value, spacer and
            // unit, and the blank cell below, spanning three rows by six columns, fills the
            // remaining six so the three rows line up.
            PdfPTable result = new PdfPTable(new float[] { 1, 1, 1, .1F, 1, .1F, 1, .1F, 1, 1, 1 });
            result.AddCell(titleMin);
            result.AddCell(valueMin);
            result.AddCell(EmptyCell(space));
            result.AddCell(unitMin);

            // VerticalAlignment 5 is iTextSharp's middle alignment.
            result.AddCell(new PdfPCell(new Phrase("")) { Rowspan = 3, Colspan = 6, BorderWidth = 0, VerticalAlignment = 5 });

            result.AddCell(titleMax);
            result.AddCell(valueMax);
            result.AddCell(EmptyCell(space));
            result.AddCell(unitMax);

            result.AddCell(titleAvg);
            result.AddCell(valueAvg);
            result.AddCell(EmptyCell(space));
            result.AddCell(unitAvg);

            return result;
        }

        private PdfPTable CellDate(DateTime start, DateTime end)
        {
            PdfPCell startCell = new PdfPCell(new Phrase("From " + start.ToString("yyyy-MM-dd") + " " + start.ToString("HH:mm:ss"), _font)) { BorderWidth = 0 };
            PdfPCell enddCell = new PdfPCell(new Phrase("to " + end.ToString("yyyy-MM-dd") + " " + end.ToString("HH:mm:ss"), _font)) { BorderWidth = 0 };
            PdfPTable result = new PdfPTable(1);
            result.AddCell(startCell);
            result.AddCell(enddCell);
            return result;
        }

        /// <summary>
        /// A borderless cell with no text, used in the 0.1-weight columns to separate values.
        /// </summary>
        private PdfPCell EmptyCell(int size)
        {
            return new PdfPCell(new Phrase(size)) { BorderWidth = 0 };
        }

        private PdfPTable CellPeaks(MeasurementCollection lcPeak)
        {
            // Spans both header and value rows so the label sits to the left of the counts,
            // vertically centered.
            PdfPCell labelTitle = new PdfPCell(new Phrase("Peak count:", _font)) { Colspan = 2, Rowspan = 2, VerticalAlignment = 5, BorderWidth = 0 };
            PdfPCell title105 = new PdfPCell(new Phrase(">105", _font)) { BorderWidth = 0 };
            PdfPCell title110 = new PdfPCell(new Phrase(">110", _font)) { BorderWidth = 0 };
            PdfPCell title115 = new PdfPCell(new Phrase(">115", _font)) { BorderWidth = 0 };
            PdfPCell title120 = new PdfPCell(new Phrase(">120", _font)) { BorderWidth = 0 };
            PdfPCell titleMax = new PdfPCell(new Phrase("Max", _font)) { HorizontalAlignment = 2, BorderWidth = 0 };


            int val105 = 0;
            int val110 = 0;
            int val115 = 0;
            int val120 = 0;
            double valMax = 0;

            if (lcPeak.Yvalues.Length != 0)
            {
                // Thresholds are strict and counts overlap: values 104, 107, 112 and 121 give 3,
                // 2, 1 and 1, with a maximum of 121.0.
                val105 = lcPeak.Yvalues.Count(x => x > 105);
                val110 = lcPeak.Yvalues.Count(x => x > 110);
                val115 = lcPeak.Yvalues.Count(x => x > 115);
                val120 = lcPeak.Yvalues.Count(x => x > 120);
                valMax = lcPeak.Yvalues.Max();
            }

            PdfPCell value105 = new PdfPCell(new Phrase(val105.ToString(), _font));
            PdfPCell value110 = new PdfPCell(new Phrase(val110.ToString(), _font));
            PdfPCell value115 = new PdfPCell(new Phrase(val115.ToString(), _font));
            PdfPCell value120 = new PdfPCell(new Phrase(val120.ToString(), _font));
            // HorizontalAlignment 2 right-aligns the maximum under the right-aligned Max heading.
            PdfPCell valueMax = new PdfPCell(new Phrase(string.Format("{0:0.0}", valMax), _font)) { Colspan = 2, HorizontalAlignment = 2 };

            int space = 2;
            PdfPTable result = new PdfPTable(new float[] { 1, 1, 1, .1F, 1, .1F, 1, .1F, 1, 1, 1 });
            result.AddCell(labelTitle);
            result.AddCell(title105);
            result.AddCell(EmptyCell(space));
            result.AddCell(title110);
            result.AddCell(EmptyCell(space));
            result.AddCell(title115);
            result.AddCell(EmptyCell(space));
            result.AddCell(title120);
            result.AddCell(EmptyCell(space));
            result.AddCell(titleMax);

            result.AddCell(value105);
            result.AddCell(EmptyCell(space));
            result.AddCell(value110);
            result.AddCell(EmptyCell(space));
            result.AddCell(value115);
            result.AddCell(EmptyCell(space));
            result.AddCell(value120);
            result.AddCell(EmptyCell(space));
            result.AddCell(valueMax);
            return result;
        }
    }
}
