/*
 * Shared System.Drawing helpers for drawing report graphics and turning them into PDF images. Text
 * drawing centers the text vertically on the given point and anchors it horizontally by the
 * alignment, optionally turned 270 degrees. CreateLegends measures the longest name on a scratch
 * bitmap, then draws one colored swatch and label per device into a 600 dpi bitmap. AddNoiseLimits
 * draws a row of gradient swatches with centered captions, spaced by the widest caption.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using ElreTec.Model;
using static ElreTec.Model.Library;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using static ElreTec.Controller.Reporting.Gradients;
using System.Net.Mail;

namespace ElreTec.Controller.Reporting
{
    internal class ReportingHelpers
    {
        /// <summary>
        /// A PDF image of a System.Drawing image, passed as its bytes in the given format.
        /// </summary>
        public static iTextSharp.text.Image PdfImage(Image image, ImageFormat format)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                image.Save(ms, format);
                return iTextSharp.text.Image.GetInstance(ms.ToArray());
            }
        }

        public enum Rotation
        {
            Rot270,
            Rot0
        }

        public static float FontWorldSize(float pixelSize)
        {
            // Scales a pixel size by 1.5 for fonts created with GraphicsUnit.World; 8 becomes 12
            // world units.
            return (float)1.5 * pixelSize;
        }

        public static int TextWidth(Graphics g, string text, Font font)
        {
            return (int)g.MeasureString(text, font).Width;
        }

        public static int TextHeight(Graphics g, string text, Font font)
        {
            return (int)g.MeasureString(text, font).Height;
        }

        /// <summary>
        /// Returns the measured text width truncated to int, so callers can advance along a line.
        /// The point is the vertical middle of the text; Near puts its left edge at the point,
        /// Center its middle and Far its right edge. The same alignment value is used for both axes
        /// of the StringFormat.
        /// </summary>
        public static int AddText(Graphics g, PointF point, string text, Font font, Color color, StringAlignment alignment = StringAlignment.Near, Rotation rot = Rotation.Rot0)
        {
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = alignment;
            stringFormat.LineAlignment = alignment;

            SizeF size = g.MeasureString(text, font);
            SizeF gSize = g.VisibleClipBounds.Size;

            Brush brush = new SolidBrush(color);

            if (rot == Rotation.Rot270)
            {
                // Moves the origin to the bottom of the visible clip before rotating, so text runs
                // bottom to top along the left edge; in the Center case the point's X and Y are
                // swapped in this rotated space.
                g.TranslateTransform(0, gSize.Height);

                // Rotate
                g.RotateTransform(270);
                if (alignment == StringAlignment.Center)
                {
                    g.DrawString(text, font, brush, new RectangleF(point.Y + size.Width / 2, point.X, size.Width, size.Height), stringFormat);
                }
                else if (alignment == StringAlignment.Far)
                {
                    g.DrawString(text, font, brush, new RectangleF(point.X - size.Width, point.Y - size.Height / 2, size.Width, size.Height), stringFormat);
                }
                else if (alignment == StringAlignment.Near)
                {
                    g.DrawString(text, font, brush, new RectangleF(point.X, point.Y - size.Height / 2, size.Width, size.Height), stringFormat);
                }

                // Reset rotation for next text
                g.ResetTransform();
            }
            else if (rot == Rotation.Rot0)
            {
                if (alignment == StringAlignment.Center)
                {
                    g.DrawString(text, font, brush, new RectangleF(point.X - size.Width / 2, point.Y - size.Height / 2, size.Width, size.Height), stringFormat);
                }
                else if (alignment == StringAlignment.Far)
                {
                    g.DrawString(text, font, brush, new RectangleF(point.X - size.Width, point.Y - size.Height / 2, size.Width, size.Height), stringFormat);
                }
                else if (alignment == StringAlignment.Near)
                {
                    g.DrawString(text, font, brush, new RectangleF(point.X, point.Y - size.Height / 2, size.Width, size.Height), stringFormat);
                }
            }
            brush.Dispose();
            return (int)size.Width;
        }

        public static void DrawHorizontalLine(Graphics g, Color color, int x, int y, int width, int thickness)
        {
            Rectangle rect = new Rectangle(x, y, width, thickness);
            Brush brush = new SolidBrush(color);

            g.FillRectangle(brush, rect);
            brush.Dispose();
        }

        public static void Clear(Graphics g, Color color)
        {
            Brush brush = new SolidBrush(color);

            g.FillRectangle(brush, g.VisibleClipBounds);
            brush.Dispose();
        }

        public static void ClearRectangle(Graphics g, RectangleF rect, Color color)
        {
            Brush brush = new SolidBrush(color);

            g.FillRectangle(brush, rect);
            brush.Dispose();
        }

        public static System.Drawing.Bitmap CreateLegends(List<KnownLibraryDevice> devices)
        {
            int symbolWidth = 10;
            int symbolHeight = 5;


            int padX = 5;
            int padY = 5;

            // A copy is sorted so the caller's list order, which sets the drawing order, is left
            // alone.
            List<KnownLibraryDevice> d = new List<KnownLibraryDevice>(devices);

            // Scratch bitmap used only to measure text at the same 600 dpi as the result; it is
            // disposed before the real bitmap is made.
            Bitmap tmp = new Bitmap(100, 100, PixelFormat.Format32bppRgb);
            tmp.SetResolution(600, 600);
            Graphics gTmp = System.Drawing.Graphics.FromImage(tmp);

            gTmp.SmoothingMode = SmoothingMode.HighQuality;
            gTmp.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;


            d = d.OrderByDescending(xx => xx.MeasPointName.Length).ToList();
            Font font = new Font("Arial", FontWorldSize(8), FontStyle.Bold, GraphicsUnit.World);

            // Width comes from the longest MeasPointName even for rows that draw Name instead;
            // First requires devices to be non-empty.
            int imageWidth = TextWidth(gTmp, d.First().MeasPointName, font) + symbolWidth + 2 * padX;
            int lineHeight = TextHeight(gTmp, d.First().MeasPointName, font);
            int rowHeight = lineHeight + padY;
            // Rows stack with no top margin: with lineHeight 20 and padY 5, rows start at y 0, 25
            // and 50 for three devices, giving height 75.
            int imageHeight = rowHeight * devices.Count;
            gTmp.Dispose();
            tmp.Dispose();

            Bitmap bitmap = new Bitmap(imageWidth, imageHeight, PixelFormat.Format32bppRgb);
            bitmap.SetResolution(600, 600);
            bitmap.MakeTransparent(Color.White);

            Graphics g = Graphics.FromImage(bitmap);

            Clear(g, Color.White);

            int counter = 0;
            foreach (var device in devices)
            {
                // Draw line.

                Rectangle r = new Rectangle(0, counter + lineHeight / 2 - symbolHeight / 2, symbolWidth, symbolHeight);

                // Devices without a measurement point name fall back to Name, both for the label
                // and for the swatch color from GetColor.
                if (device.MeasPointName != "")
                {
                    using (Brush brush = new SolidBrush(device.MeasPointName.GetColor()))
                    {
                        g.FillRectangle(brush, r);
                    }
                    AddText(g, new PointF(symbolWidth + padX, counter + lineHeight / 2), device.MeasPointName, font, Color.Black, StringAlignment.Near, Rotation.Rot0);
                }
                else
                {
                    using (Brush brush = new SolidBrush(device.Name.GetColor()))
                    {
                        g.FillRectangle(brush, r);
                    }
                    AddText(g, new PointF(symbolWidth + padX, counter + lineHeight / 2), device.Name, font, Color.Black, StringAlignment.Near, Rotation.Rot0);
                }
                counter += rowHeight;
            }
            font.Dispose();

            return bitmap;
        }

        /// <summary>
        /// Draws one square swatch per entry, side equal to the height of "T", each with its
        /// caption centered below it; gradients must be non-empty for Max. Example: caption widths
        /// 30 and 50 give space 50, so with x = 100 swatch centers fall at 125 and 175.
        /// </summary>
        public static void AddNoiseLimits(Graphics g, int x, int y, int width, int height, List<Tuple<string, Gradient>> gradients)
        {
            Font font = new Font("Arial", FontWorldSize(8), GraphicsUnit.World);

            int symbolHeight = TextHeight(g, "T", font);

            int rectY = y - symbolHeight / 2;
            int space = gradients.Max(z => TextWidth(g, z.Item1, font));
            x = x + space / 2;

            foreach (var gradient in gradients)
            {
                RectangleF rect = new RectangleF(x - symbolHeight / 2, rectY, symbolHeight, symbolHeight);

                LinearGradientBrush brush = new LinearGradientBrush(
                   rect,
                   Color.Red,
                   Color.Red,
                   0.0F);
                ColorBlend cblend = new ColorBlend();
                // Horizontal blend at angle 0: Gradient1 at the left edge, Base at 3/7 of the
                // width, Gradient2 at the right.
                cblend.Positions = new[] { 0, 3 / 7F, 1 };
                cblend.Colors = new[] { gradient.Item2.Gradient1, gradient.Item2.Base, gradient.Item2.Gradient2 };
                brush.InterpolationColors = cblend;
                g.FillRectangle(brush, rect);

                // Base Text width



                int textX = x - TextWidth(g, gradient.Item1, font) / 2;

                int textWidth = AddText(g, new Point(textX, y + symbolHeight + 1), gradient.Item1, font, Color.Black, StringAlignment.Near, Rotation.Rot0);
                x += space;
            }
        }
    }
}
