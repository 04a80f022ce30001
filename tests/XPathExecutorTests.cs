/*
 * Runs XPathExecutor through Run.Main on a temporary XML file and checks its exit code: 1 when the
 * expression matches a node, 0 when none does, and -1 for bad input.
 */
using System.IO;
using Xunit;

public class XPathExecutorTests
{
    [Fact]
    public void ExitCodeTellsWhetherANodeMatches()
    {
        var dir = Run.TempDir();
        var file = Path.Combine(dir, "doc.xml");
        File.WriteAllText(file, "<root xmlns=\"urn:x\"><items><item id=\"1\">a</item></items></root>");
        // The document sits in a default namespace, yet unprefixed paths still match, whether
        // absolute or relative to the root.
        Assert.Equal(1, Run.Main("XPathExecutor", file, "/root/items/item"));
        Assert.Equal(1, Run.Main("XPathExecutor", file, "items/item[@id='1']"));
        Assert.Equal(0, Run.Main("XPathExecutor", file, "items/item[@id='2']"));
        File.WriteAllText(file, "<root xmlns:p=\"urn:p\"><b/><p:c/></root>");
        Assert.Equal(1, Run.Main("XPathExecutor", file, "b"));
        Assert.Equal(1, Run.Main("XPathExecutor", file, "p:c"));
    }

    [Fact]
    public void BadInputGivesMinusOne()
    {
        var dir = Run.TempDir();
        var file = Path.Combine(dir, "doc.xml");
        File.WriteAllText(file, "<root><b/></root>");
        // Leaving out the expression argument also gives -1.
        Assert.Equal(-1, Run.Main("XPathExecutor", file));
        Assert.Equal(-1, Run.Main("XPathExecutor", file, "count(/a"));
        File.WriteAllText(file, "<root><b>");
        Assert.Equal(-1, Run.Main("XPathExecutor", file, "b"));
    }
}
