/*
 * Writes a blank one-page PDF to the path in the first argument. The second argument picks the
 * page size: codes 0 to 5 select A0 to A5, and any other code builds a custom page from the width
 * and height arguments. A single-space paragraph gives the page content.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;

namespace CreatePdfBlank
{
    class Program
    {
        static void Main(string[] args)
        {
            // With fewer than four arguments the program exits silently, and no file is created.
            if(args.Length < 4)
            {
                return;
            }

            var fileName = args[0];
            // Width and height are parsed even when a preset size ignores them, so bad numbers
            // still throw.
            var type = short.Parse(args[1]);
            var w = float.Parse(args[2]);
            // float.Parse accepts "NaN", and such input exits before the file is opened.
            if(float.IsNaN(w))
            {
                return;
            }

            var h = float.Parse(args[3]);
            if(float.IsNaN(h))
            {
                return;
            }

            // FileMode.Create overwrites any existing file at this path.
            var fs = new FileStream(fileName, FileMode.Create);
            Document doc;
            if(type == 0)
            {
                doc = new Document(PageSize.A0);
            }
            else if(type == 1)
            {
                doc = new Document(PageSize.A1);
            }
            else if(type == 2)
            {
                doc = new Document(PageSize.A2);
            }
            else if(type == 3)
            {
                doc = new Document(PageSize.A3);
            }
            else if(type == 4)
            {
                doc = new Document(PageSize.A4);
            }
            else if(type == 5)
            {
                doc = new Document(PageSize.A5);
            }
            else
            {
                // For example, code 9 with width 200 and height 300 yields a 200 by 300 point
                // page.
                doc = new Document(new iTextSharp.text.Rectangle(w, h));
            }

            var writer = PdfWriter.GetInstance(doc, fs);
            doc.Open();
            doc.Add(new Paragraph(" "));
            // The document is closed first, then the writer, then the stream.
            doc.Close();
            writer.Close();
            fs.Close();
        }
    }
}
