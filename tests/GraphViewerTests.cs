/*
 * Tests for the graph viewer. They write a DGML graph file, open it through GraphForm, and read
 * the graph its GViewer holds, together with the captions of any message boxes shown. Files that
 * fail to load are opened in an application domain of their own, which passes back whether a graph
 * appeared and which messages were shown.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GraphViewer;
using Microsoft.Msagl.Drawing;
using Microsoft.Msagl.GraphViewerGdi;
using Xunit;

public class GraphViewerTests
{
    /// <summary>
    /// The prolog lets a test put text, such as a DOCTYPE, before the root element.
    /// </summary>
    static string Dgml(string nodes, string links, string prolog = "")
    {
        var file = Path.Combine(Run.TempDir(), "graph.12dg");
        File.WriteAllText(file, prolog + "<DirectedGraph xmlns='http://schemas.microsoft.com/vs/2009/dgml'><Nodes>" + nodes + "</Nodes><Links>" + links + "</Links></DirectedGraph>");
        return file;
    }

    // Opens the file as the program does and returns the graph its viewer holds, and the message boxes shown.
    static Graph Open(string file, out string[] messages)
    {
        using (var form = new GraphForm(file))
        {
            Graph graph = null;
            // Show raises Load, which reads the file. If the form is disposed there, graph stays
            // null, but the captions shown up to then are still returned.
            messages = Dialogs.Answer(DialogResult.OK, () =>
            {
                try
                {
                    form.Show();
                    graph = form.Controls.OfType<GViewer>().Single().Graph;
                }
                catch (System.ObjectDisposedException)
                {
                    // On an error the form shuts the application down from its Load handler.
                }
            }).ToArray();
            return graph;
        }
    }

    [Fact]
    public void ShowsTheNodesAndLinksOfAGraphFile()
    {
        string[] messages;
        // An empty Id is dropped, a repeated Id keeps its last label, and an unknown shape falls
        // back to Box. Links lacking a source or a target are dropped.
        var graph = Open(Dgml("<Node Id='a' Label='Alpha' Background='#80102030' Shape='Ellipse'/><Node Id='b' Label='Beta' Background='#405060'/>" +
            "<Node Id='' Label='blank'/><Node Id='c' Label='first'/><Node Id='c' Label='last' Shape='Nonsense'/>",
            "<Link Source='a' Target='b'/><Link Source='b' Target='c'/><Link Source='a'/><Link Target='b'/>"), out messages);
        Assert.Empty(messages);
        Assert.Equal(new[] { "a:Alpha", "b:Beta", "c:last" }, graph.Nodes.Select(n => n.Id + ":" + n.LabelText));
        var a = graph.Nodes.First().Attr;
        // An eight-digit colour reads as alpha, red, green, blue; the six-digit one on b gets
        // alpha 0xFF.
        Assert.Equal(new byte[] { 0x80, 0x10, 0x20, 0x30 }, new[] { a.FillColor.A, a.FillColor.R, a.FillColor.G, a.FillColor.B });
        Assert.Equal(Shape.Ellipse, a.Shape);
        var b = graph.Nodes.ElementAt(1).Attr;
        Assert.Equal(new byte[] { 0xFF, 0x40, 0x50, 0x60 }, new[] { b.FillColor.A, b.FillColor.R, b.FillColor.G, b.FillColor.B });
        Assert.Equal(Shape.Box, graph.Nodes.Last().Attr.Shape);
        Assert.Equal(new[] { "a>b", "b>c" }, graph.Edges.Select(e => e.Source.Id + ">" + e.Target.Id));
        // Layers run left to right.
        Assert.Equal(LayerDirection.LR, graph.Attr.LayerDirection);
    }

    [Fact]
    public void BadFilesEndInTheErrorMessage()
    {
        // The three failing inputs are a five-digit colour, a file with a DOCTYPE, and a file that
        // doesn't exist.
        foreach (var file in new[] { Dgml("<Node Id='a' Background='#12345'/>", ""), Dgml("<Node Id='a'/>", "", "<!DOCTYPE DirectedGraph []>"), "missing.12dg" })
        {
            // On an error the form calls Application.Exit, which ends the message loops of the whole
            // application: it runs in an application domain of its own.
            var domain = AppDomain.CreateDomain("bad file", null, new AppDomainSetup { ApplicationBase = Run.BinDir });
            try
            {
                domain.SetData("file", file);
                domain.DoCallBack(OpenInDomain);
                // Each bad file yields no graph and exactly one message box, whose caption is the
                // window title followed by the file name.
                Assert.Equal(new[] { "no graph", "12d Model Graph View - " + Path.GetFileName(file) }, (string[])domain.GetData("result"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }
    }

    static void OpenInDomain()
    {
        string[] messages;
        var graph = Open((string)AppDomain.CurrentDomain.GetData("file"), out messages);
        // Results cross the domain boundary as a string array through SetData: the first item says
        // whether a graph loaded, and the rest are the message captions.
        AppDomain.CurrentDomain.SetData("result", new[] { graph == null ? "no graph" : "graph" }.Concat(messages).ToArray());
    }
}
