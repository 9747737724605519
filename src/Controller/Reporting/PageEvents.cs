/*
 * Draws a header table, a page-number footer and an optional logo onto each PDF page as iTextSharp
 * finishes it. The constructor fixes the header table to the document's content width so its
 * height can be measured once; GetHeaderHeight hands that height back. Each page end then writes
 * all three straight onto the writer's direct content.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;


namespace ElreTec.Controller.Reporting
{
    public class PageEvents : PdfPageEventHelper
    {
        private BaseFont _baseFont;
        private PdfPTable _header;
        private float _headerHeight;
        private System.Drawing.Image _logo;

        public PageEvents(Document document, BaseFont baseFont, PdfPTable header, System.Drawing.Image logo )
        {
            this._baseFont = baseFont;
            this._header = header;
            // The width has to be locked before TotalHeight is read below, because row heights
            // depend on the column width.
            this._header.TotalWidth = document.Right - document.Left;
            this._header.LockedWidth = true;
            this._headerHeight = this._header.TotalHeight;
            this._logo = logo;
        }

        public override void OnEndPage(PdfWriter writer, Document document)
        {
            var cb = writer.DirectContent;
            // Rows 0 to -1 with columns 0 to -1 means every row and column; y is the top edge of
            // the page, so the table hangs down into the top margin.
            _header.WriteSelectedRows(0, -1, 0, -1, document.Left, document.Top + document.TopMargin, cb);

            ColumnText.ShowTextAligned(cb, Element.ALIGN_RIGHT, Footer(document), document.Right, document.Bottom - 10, 0);

            if (_logo != null)
            {

                Image image =
                       ReportingHelpers.PdfImage(_logo, System.Drawing.Imaging.ImageFormat.Bmp);
                // ScaleToFit keeps the aspect ratio while fitting three quarters of the content
                // width and 50 units of height; the image is then placed 30 below the content
                // bottom.
                image.ScaleToFit(0.75f * (document.Right - document.Left), 50);
                image.SetAbsolutePosition(document.Left + 10, document.Bottom - 30);
                cb.AddImage(image);

            }
        }
        /// <summary>
        /// Height measured in the constructor at the locked width.
        /// </summary>
        public float GetHeaderHeight()
        {
            return _headerHeight;
        }
        private Phrase Footer(Document doc)
        {
            Font bfR12 = new Font(this._baseFont, 12);
            return new Phrase("Page " + doc.PageNumber.ToString(), bfR12);
        }
        private Phrase Header(Document doc)
        {
            Font bfR12 = new Font(this._baseFont, 12);
            return new Phrase("Page " + doc.PageNumber.ToString(), bfR12);
        }
    }
}
