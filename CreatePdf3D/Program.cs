/*
 * Copies every page of an existing PDF into a new file and, on one chosen page, adds a 3D
 * annotation that embeds a U3D model and a default view built from command-line numbers. Main
 * reads 21 arguments: model path, source PDF, rectangle x/y/width/height, twelve matrix entries, a
 * center-of-orbit distance, the target page number and the output path. The reader, document and
 * copy writer are opened before the page loop and closed after it.
 */
using System;
using System.Linq;
using System.IO;
 
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace CreatePdf3D
{
    class Program
    {
        static void Main(string[] args)
        {
            // Indices 0 to 20 are read below, so fewer than 21 arguments ends the run with no
            // output.
            if(args.Length < 21)
                return;

            string modelpath = args[0];
            string pdfpath = args[1];

           // position and size of the 3D rectangle
            float x = float.Parse(args[2]);
            // float.Parse accepts "NaN", so each value is checked, and a NaN stops the run before
            // any file is opened.
            if (float.IsNaN(x)) return;
            float y = float.Parse(args[3]);
            if (float.IsNaN(y)) return;
            float width = float.Parse(args[4]);
            if (float.IsNaN(width)) return;
            float height = float.Parse(args[5]);
            if (float.IsNaN(height)) return;


            // transformation matrix
            float[] T = new float[12];
            for(int i=0;i<12;i++)
            {
                // Arguments 6 through 17 fill T in order, so args[6] goes to T[0] and args[17] to
                // T[11]; the array becomes the view's C2W matrix.
                var f = float.Parse(args[6+i]);
                if (float.IsNaN(f)) return;
                T[i] = f;
            }

            // distance from the camera to the center of orbit
            float C2W = float.Parse(args[18]); if (float.IsNaN(C2W)) return;

            // page number
            Int16 pageNumber = Int16.Parse(args[19]);


             // path to output pdf
            string pdfOut = args[20];

            // Read the source document and copy it to a new file
            PdfReader reader = new PdfReader(pdfpath);

            int n = reader.NumberOfPages;
            // The first page's size, with its rotation applied, sets the size of the new document.
            Rectangle mediabox = reader.GetPageSizeWithRotation(1);
            Document document = new Document(mediabox);

            FileStream stream = new FileStream(pdfOut, FileMode.Create, FileAccess.Write);
            PdfCopy copy = new PdfCopy(document, stream);
            document.Open();
            
           
            for(int page=1; page<=n;page++)
            {
                PdfImportedPage importedPage = copy.GetImportedPage(reader,page);

                // If pageNumber is outside 1..n, no page matches and the output gets no
                // annotation.
                if (page == pageNumber)
                {
                    PdfCopy.PageStamp stamp = copy.CreatePageStamp(importedPage); 
             
                    // Rectangle takes the lower-left and upper-right corners, so x=100, y=200,
                    // width=300 and height=150 give corners (100,200) and (400,350).
                    Rectangle rect = new Rectangle(x, y, x + width, y + height);
                    rect.Border = Rectangle.BOX;
                    rect.BorderWidth = 0.5f;
                    rect.BorderColor = new iTextSharp.text.BaseColor(1, 1, 1);

                    document.Add(rect);
                    
                    //embed the file
                    FileStream modelFile = new FileStream(modelpath, FileMode.Open);
                    PdfStream modelStream = new PdfStream(modelFile, copy);

                    modelStream.Put(PdfName.TYPE, new PdfName("3D"));
                    modelStream.Put(PdfName.Subtype, new PdfName("U3D"));
                    // Compression is set before AddToBody writes the stream, and WriteLength then
                    // records the length, which is known only after that write.
                    modelStream.FlateCompress();
                    PdfIndirectObject modelObject = copy.AddToBody(modelStream);
                    modelStream.WriteLength();
                    modelFile.Close();

                    //Create a 3Dview
                    PdfDictionary View = new PdfDictionary();
                    View.Put(PdfName.TYPE, new PdfName("3DView"));
                    View.Put(new PdfName("XN"), new PdfString("Default"));
                    View.Put(new PdfName("IN"), new PdfString("Unnamed"));
                    View.Put(new PdfName("MS"), PdfName.M);
                    View.Put(new PdfName("C2W"), new PdfArray(T));
                    // The center-of-orbit distance from args[18] is stored in the view.
                    View.Put(PdfName.Co, new PdfNumber(C2W));
                    PdfIndirectObject view = copy.AddToBody(View);
                    
                    //Create a 3D annotation
                    PdfAnnotation annotation = new PdfAnnotation(copy, rect);

                    annotation.Put(PdfName.Contents, new PdfString("3D Model"));
                    annotation.Put(PdfName.Subtype, new PdfName("3D"));
                    annotation.Put(PdfName.TYPE, PdfName.Annot);
                    // The annotation refers to the model stream and the view by indirect
                    // reference, so both are added to the body first.
                    annotation.Put(new PdfName("3DD"),modelObject.IndirectReference);
                    annotation.Put(new PdfName("3DV"), view.IndirectReference);

                    //Create a 3DA dictionary whose "A" indicates the activation state of the 3D annotation.
                    PdfDictionary A3d = new PdfDictionary();
                    // PO asks the viewer to activate the 3D content when the page is opened.
                    A3d.Put(new PdfName("A"), new PdfName("PO"));
                    annotation.Put(new PdfName("3DA"), A3d);

                    // An empty appearance the size of the rectangle serves as the annotation's
                    // normal appearance.
                    PdfAppearance AP = copy.DirectContent.CreateAppearance(rect.Width,rect.Height);
                    annotation.SetAppearance(PdfAnnotation.AppearanceNormal, AP);

                    // add the annotation
                    annotation.SetPage();
                    // The stamp attaches the annotation to the imported page, so it is in place
                    // before AddPage writes that page.
                    stamp.AddAnnotation(annotation);
                }
                copy.AddPage(importedPage);


            }
            // Closing the document finishes the output, and the reader and file stream are closed
            // after it.
            document.Close();
            copy.Close();
            reader.Close();
            stream.Close();
        }
    }
}
