/*
 * Drives the PDF command-line tools through their entry points and reads what they write with
 * iTextSharp. Blank makes a one-page input with CreatePdfBlank. PdfJoin builds a multi-page file
 * from a list of semicolon-separated lines, and CreatePdf3D attaches an embedded model to a page
 * of that file. Each test works in its own temporary directory and asserts PdfJoin's exit codes
 * directly, both as page counts and as error codes.
 */
using System.IO;
using iTextSharp.text.pdf;
using Xunit;

public class PdfToolTests
{
    /// <summary>
    /// Width and height default to "0"; only the type "9" calls here pass real sizes, and 200 by
    /// 300 gives the 300-point height asserted below.
    /// </summary>
    static string Blank(string dir, string name, string type, string w = "0", string h = "0")
    {
        var file = Path.Combine(dir, name);
        Run.Main("CreatePdfBlank", file, type, w, h);
        return file;
    }

    [Fact]
    public void CreatePdfBlankMakesOnePageOfTheChosenSize()
    {
        var dir = Run.TempDir();
        var reader = new PdfReader(Blank(dir, "a4.pdf", "4"));
        Assert.Equal(1, reader.NumberOfPages);
        Assert.Equal(595, (int)reader.GetPageSize(1).Width);
        reader = new PdfReader(Blank(dir, "custom.pdf", "9", "200", "300"));
        Assert.Equal(300, (int)reader.GetPageSize(1).Height);

        // One argument short of the Blank call, so the tool writes no file at all.
        Run.Main("CreatePdfBlank", Path.Combine(dir, "none.pdf"), "4", "0");
        Assert.False(File.Exists(Path.Combine(dir, "none.pdf")));
    }

    [Fact]
    public void CreatePdf3DAnnotatesTheChosenPage()
    {
        var dir = Run.TempDir();
        var a4 = Blank(dir, "a4.pdf", "4");
        var list = Path.Combine(dir, "list.txt");
        File.WriteAllLines(list, new[] { "1;" + a4 + ";x;", "1;" + a4 + ";x;" });
        var two = Path.Combine(dir, "two.pdf");
        Run.Main("PdfJoin", "1", two, list);
        var model = Path.Combine(dir, "model.u3d");
        File.WriteAllBytes(model, new byte[] { 0x55, 0x33, 0x44, 0, 1, 2, 3 });
        var output = Path.Combine(dir, "out.pdf");

        // The rectangle arguments 10 10 200 200 come out as Rect 10 10 210 210, so the last two
        // are a width and a height added to the corner.
        Run.Main("CreatePdf3D", model, two, "10", "10", "200", "200", "1", "0", "0", "0", "1", "0", "0", "0", "1", "0", "0", "-50", "50", "2", output);

        var reader = new PdfReader(output);
        Assert.Equal(2, reader.NumberOfPages);
        Assert.Null(reader.GetPageN(1).GetAsArray(PdfName.Annots));
        var annotation = reader.GetPageN(2).GetAsArray(PdfName.Annots).GetAsDict(0);
        Assert.Equal("/3D", annotation.Get(PdfName.Subtype).ToString());
        Assert.Equal("10 10 210 210", string.Join(" ", annotation.GetAsArray(PdfName.Rect).ArrayList));
        var stream = (PrStream)PdfReader.GetPdfObject(annotation.Get(new PdfName("3DD")));
        // The model file's bytes are embedded unchanged in the annotation's 3DD stream.
        Assert.Equal(new byte[] { 0x55, 0x33, 0x44, 0, 1, 2, 3 }, PdfReader.GetStreamBytes(stream));

        // Too few arguments: "10" sits where a later argument would be, and no file named "10"
        // appears.
        Run.Main("CreatePdf3D", model, two, "10");
        Assert.False(File.Exists(Path.Combine(dir, "10")));
    }

    [Fact]
    public void PdfJoinCountsAndJoinsSelectedPages()
    {
        var dir = Run.TempDir();
        var a4 = Blank(dir, "a4.pdf", "4");
        var custom = Blank(dir, "custom.pdf", "9", "200", "300");
        var two = Path.Combine(dir, "two.pdf");
        var list = Path.Combine(dir, "list.txt");
        // The joined file gets 2 pages. The a4 line and "1;custom;x;1" each add one, while the
        // empty line, the line flagged 0 and the request for page 5 of a one-page file add none,
        // so page 2 has the custom 300-point height.
        File.WriteAllLines(list, new[] { "1;" + a4 + ";x;", "", "0;" + custom + ";x;", "1;" + custom + ";x;1", "1;" + a4 + ";x;5" });

        Assert.Equal(0, Run.Main("PdfJoin", "1", two, list));
        // Mode "0" with one file returns that file's page count as the exit code.
        Assert.Equal(2, Run.Main("PdfJoin", "0", two));
        Assert.Equal(300, (int)new PdfReader(two).GetPageSize(2).Height);
    }

    [Fact]
    public void PdfJoinReportsBadInput()
    {
        var dir = Run.TempDir();
        var list = Path.Combine(dir, "list.txt");
        File.WriteAllLines(list, new[] { "1;" + Path.Combine(dir, "missing.pdf") + ";x;" });
        // Each failure has its own code: 11000 for no file, 11002 for a missing file, 11003 for a
        // join without a list, and 23004 when the list is missing or names a missing PDF.
        Assert.Equal(11000, Run.Main("PdfJoin", "0"));
        Assert.Equal(11002, Run.Main("PdfJoin", "0", Path.Combine(dir, "missing.pdf")));
        Assert.Equal(11003, Run.Main("PdfJoin", "1", "out.pdf"));
        Assert.Equal(23004, Run.Main("PdfJoin", "1", Path.Combine(dir, "out.pdf"), Path.Combine(dir, "nolist.txt")));
        Assert.Equal(23004, Run.Main("PdfJoin", "1", Path.Combine(dir, "out.pdf"), list));
    }
}
