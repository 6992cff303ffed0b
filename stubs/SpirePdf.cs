// Stand-in for the Spire.Pdf library, which no registry here serves: only the members that
// MainWindow's SPLIT_PDF and MERGE_PDF call, doing the real work with PDFsharp.
using System.Drawing;
using PdfSharp.Drawing;
using PdfSharp.Pdf.IO;
using Spire.Pdf.Graphics;

namespace Spire.Pdf
{
    /// <summary>
    /// A PDF document: new and empty, or read from a file, whose pages can then be copied
    /// (InsertPageRange) or drawn as templates onto pages of another document.
    /// </summary>
    public class PdfDocument
    {
        internal PdfSharp.Pdf.PdfDocument Document = new PdfSharp.Pdf.PdfDocument();
        internal string FileName;

        public PdfDocument()
        {
        }

        public PdfDocument(string file)
        {
            LoadFromFile(file);
        }

        public PdfPageCollection Pages => new PdfPageCollection(this);

        public void LoadFromFile(string file)
        {
            Document = PdfReader.Open(file, PdfDocumentOpenMode.Import);
            FileName = file;
        }

        /// <summary>
        /// Appends the pages first to last (both inclusive, zero-based) of source.
        /// </summary>
        public void InsertPageRange(PdfDocument source, int first, int last)
        {
            for (int i = first; i <= last; i++)
            {
                Document.AddPage(source.Document.Pages[i]);
            }
        }

        public void SaveToFile(string file) => Document.Save(file);

        public void Close() => Document.Close();
    }

    public class PdfPageCollection
    {
        private readonly PdfDocument owner;

        internal PdfPageCollection(PdfDocument owner) => this.owner = owner;

        public int Count => owner.Document.PageCount;

        public PdfPageBase this[int index] => new PdfPageBase(owner, index);

        /// <summary>
        /// Adds a page of the given size in points; its margins shift what is drawn onto it.
        /// </summary>
        public PdfPageBase Add(SizeF size, PdfMargins margins)
        {
            PdfSharp.Pdf.PdfPage page = owner.Document.AddPage();
            page.Width = XUnit.FromPoint(size.Width);
            page.Height = XUnit.FromPoint(size.Height);
            return new PdfPageBase(owner, owner.Document.PageCount - 1) { Margins = margins };
        }
    }

    public class PdfPageBase
    {
        internal readonly PdfDocument Owner;
        internal readonly int Index;
        internal PdfMargins Margins = new PdfMargins(0f);

        internal PdfPageBase(PdfDocument owner, int index)
        {
            Owner = owner;
            Index = index;
        }

        internal PdfSharp.Pdf.PdfPage Page => Owner.Document.Pages[Index];

        public SizeF Size => new SizeF((float)Page.Width.Point, (float)Page.Height.Point);

        public PdfTemplate CreateTemplate() => new PdfTemplate(Owner.FileName, Index);
    }
}

namespace Spire.Pdf.Graphics
{
    public class PdfMargins
    {
        internal readonly float Left;
        internal readonly float Top;

        public PdfMargins(float all)
        {
            Left = all;
            Top = all;
        }
    }

    /// <summary>
    /// A page of a PDF file, drawn as a form onto another page.
    /// </summary>
    public class PdfTemplate
    {
        private readonly string fileName;
        private readonly int index;

        internal PdfTemplate(string fileName, int index)
        {
            this.fileName = fileName;
            this.index = index;
        }

        public void Draw(PdfPageBase page, PointF location)
        {
            using XPdfForm form = XPdfForm.FromFile(fileName);
            form.PageNumber = index + 1;
            using XGraphics graphics = XGraphics.FromPdfPage(page.Page);
            graphics.DrawImage(form, page.Margins.Left + location.X, page.Margins.Top + location.Y);
        }
    }
}
