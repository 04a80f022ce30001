using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace TDNodesUtility
{
    /// <summary>
    /// Lists the entries of a nodes file, each with what it holds
    /// </summary>
    public class ViewNodesForm : Form
    {
        public ViewNodesForm(string file, string version)
        {
            Text = "V" + version + " nodes file - " + file;
            Width = 700;
            Height = 400;
            var list = new ListView { Name = "nodes_list", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            list.Columns.Add("Entry", 60);
            list.Columns.Add("Holds", 600);
            var index = 1;
            foreach (XmlNode node in InstallNodesForm.GetNodes(file))
            {
                list.Items.Add(new ListViewItem(new[] { (index++).ToString(), Describe(node) }));
            }
            Controls.Add(list);
        }

        /// <summary>
        /// The attributes and the child elements of an entry, as name=value
        /// </summary>
        internal static string Describe(XmlNode node)
        {
            var attributes = node.Attributes.Cast<XmlAttribute>().Select(a => a.Name + "=" + a.Value);
            var children = node.ChildNodes.OfType<XmlElement>().Select(e => e.LocalName + "=" + e.InnerText.Trim());
            return string.Join("; ", attributes.Concat(children));
        }
    }
}
