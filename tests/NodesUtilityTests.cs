/*
 * Tests for the nodes utility. They write nodes files with given client names, install one into
 * another through InstallNodesForm as its user would, and read the client names back in order.
 * Each install into an existing file first makes a numbered backup beside it, and a backup that
 * fails leaves the destination untouched. Missing destinations, missing sources, old-format
 * destinations and the view window are covered too.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TDNodesUtility;
using Xunit;

public class NodesUtilityTests
{
    /// <summary>
    /// Indexes of the items in the operation combo box.
    /// </summary>
    const int Prepend = 0, Replace = 1, Append = 2;

    /// <summary>
    /// Writes a namespaced nodes file with one client per name, each with a server named after it.
    /// </summary>
    static string Nodes(string dir, string name, params string[] clients)
    {
        var file = Path.Combine(dir, name);
        File.WriteAllText(file, "<?xml version=\"1.0\"?><xml12d xmlns=\"http://www.12d.com/schema/xml12d-10.0\"><nodes version=\"1\">" +
            string.Concat(clients.Select(c => "<client name=\"" + c + "\"><server>" + c + "-server</server></client>")) + "</nodes></xml12d>");
        return file;
    }

    static string[] Clients(string file)
    {
        // GetNodes returns the client elements, and their name attributes give the order the
        // asserts check.
        return InstallNodesForm.GetNodes(file).Cast<XmlNode>().Select(n => n.Attributes["name"].Value).ToArray();
    }

    // Installs through the window as its user does: source, destination, operation, Install.
    static string[] Install(string source, string destination, int operation)
    {
        using (var form = new InstallNodesForm(source))
        {
            form.Show();
            form.Controls.Find("existing_file_box", true)[0].Text = destination;
            ((ComboBox)form.Controls.Find("op_box", true)[0]).SelectedIndex = operation;
            // Every question is answered Yes, and the captions of the message boxes shown are
            // returned.
            return Dialogs.Answer(DialogResult.Yes, () => ((Button)form.Controls.Find("install_button", true)[0]).PerformClick()).ToArray();
        }
    }

    [Fact]
    public void InstallsByPrependAppendAndReplaceWithBackups()
    {
        var dir = Run.TempDir();
        var source = Nodes(dir, "new.oblazo11n", "new1", "new2");
        var destination = Nodes(dir, "nodes.4d", "old");

        // Prepend puts the source clients first and keeps the destination's version attribute; the
        // old content goes to nodes.1.4d.
        Install(source, destination, Prepend);
        Assert.Equal(new[] { "new1", "new2", "old" }, Clients(destination));
        Assert.Contains("<nodes version=\"1\">", File.ReadAllText(destination));
        Assert.Equal(new[] { "old" }, Clients(Path.Combine(dir, "nodes.1.4d")));
        Install(source, destination, Append);
        Assert.Equal(new[] { "new1", "new2", "old", "new1", "new2" }, Clients(destination));
        // The second install backs up the three clients left by the prepend as nodes.2.4d, taking
        // the next free number.
        Assert.Equal(3, Clients(Path.Combine(dir, "nodes.2.4d")).Length);
        // Replace shows two message boxes with the installer's caption and leaves only the source
        // clients, after backing up all five as nodes.3.4d.
        Assert.Equal(new[] { "12d Nodes Installer", "12d Nodes Installer" }, Install(source, destination, Replace));
        Assert.Equal(new[] { "new1", "new2" }, Clients(destination));
        Assert.Equal(5, Clients(Path.Combine(dir, "nodes.3.4d")).Length);

        // A backup that can't be made stops the install: the old nodes stay.
        var longName = Nodes(dir, new string('n', 252) + ".4d", "old");
        Install(source, longName, Replace);
        Assert.Equal(new[] { "old" }, Clients(longName));
    }

    [Fact]
    public void HandlesMissingAndOldFormatFiles()
    {
        var dir = Run.TempDir();
        var source = Nodes(dir, "new.oblazo11n", "new1");
        var fresh = Path.Combine(dir, "area", "nodes.4d");
        // A destination in a folder that doesn't exist yet is created with no message box and gets
        // only the source clients.
        Assert.Empty(Install(source, fresh, Append));
        Assert.Equal(new[] { "new1" }, Clients(fresh));

        // A missing source leaves the destination unchanged.
        Install(Path.Combine(dir, "missing.oblazo11n"), fresh, Prepend);
        Assert.Equal(new[] { "new1" }, Clients(fresh));

        var old = Path.Combine(dir, "old.4d");
        File.WriteAllText(old, "an old format nodes file");
        // A destination not in the XML format brings two message boxes, is backed up unchanged as
        // old.1.4d, and ends up with only the source clients even under Prepend.
        Assert.Equal(2, Install(source, old, Prepend).Length);
        Assert.Equal(new[] { "new1" }, Clients(old));
        Assert.Equal("an old format nodes file", File.ReadAllText(Path.Combine(dir, "old.1.4d")));
    }

    [Fact]
    public void ViewListsTheEntries()
    {
        var file = Nodes(Run.TempDir(), "nodes.4d", "a", "b");
        using (var view = new ViewNodesForm(file, "11"))
        {
            var list = (ListView)view.Controls.Find("nodes_list", true)[0];
            // The second column of each row lists the client's name attribute and child values as
            // name=value pairs joined by '; '.
            Assert.Equal(new[] { "name=a; server=a-server", "name=b; server=b-server" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
        }
    }
}
