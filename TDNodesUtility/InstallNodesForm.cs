/*
 * Runs a dialog that installs a nodes XML file into a destination nodes file, or opens a nodes
 * file for viewing. On construction it takes a version string from the name of the folder the
 * program runs from, looks up a user folder for that version in the machine registry, and proposes
 * nodes.4d in that folder as the destination. The Install tab copies, appends or prepends the
 * source file's client entries into the destination, first saving the old file as a numbered copy.
 * The Manage tab checks that a chosen file parses as XML and passes it to a separate viewer form.
 * The version is set first because the registry key, window title and file filters all read it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Reflection;
using System.Xml;

namespace TDNodesUtility
{
    public partial class InstallNodesForm : Form
    {
        /// <summary>
        /// Version text taken from the running folder's name; it stays null until get_12d_version
        /// runs in the constructor.
        /// </summary>
        private string _version = null;

        public InstallNodesForm(string new_file)
        {
            // Controls must exist before they are filled in, and the version must be known before
            // the title and the registry lookup use it.
            InitializeComponent();
            get_12d_version();
            this.Text = "Install a 12d Model " + _version + " Nodes File";
            string install_path;
            if (!GetUserPath(out install_path))
            {
                // With no registry value, the destination falls back to a fixed folder named after
                // the version plus ".00", e.g. version 11 gives a folder ending in 11.00.
                install_path = string.Format(@"c:\oblazo\{0}.00",_version);
            }
            // Index 0 is Prepend in the combo's item order (Prepend, Replace, Append), and the
            // install handler branches on these indices.
            op_box.SelectedIndex = 0;
            file_box.Text = new_file;
            manageTextBox.Text = new_file;
            existing_file_box.Text = Path.Combine(install_path,"nodes.4d");
            // With no file on the command line, the Manage tab points at the proposed destination
            // file instead.
            if (new_file == "") { manageTextBox.Text = Path.Combine(install_path, "nodes.4d"); }
            // If there is no nodes file to append/prepend to, disable the operation box
            if (!File.Exists(existing_file_box.Text))
            {
                // Only the choice is hidden; the selection stays at Prepend, which the install
                // handler turns into a plain copy when no destination file exists.
                op_box.Visible = false;
                op_box_label.Visible = false;
            }
        }
        /// <summary>
        /// Try to find the currently running 12d version on the machine
        /// </summary>
        private void get_12d_version()
        {
            // The version comes from the folder holding the entry executable, not from any file
            // version resource.
            string exe_path = Assembly.GetEntryAssembly().Location;
            exe_path = Path.GetDirectoryName(exe_path);
            // might have a different version number
            DirectoryInfo di = new DirectoryInfo(exe_path);
            var dirname = di.Name;
            // Takes the folder name up to the first dot: 11.00 gives 11 and 14.5.2 gives 14; a
            // name with no dot falls back to 11.
            var index = dirname.IndexOf(".");
            if (index < 0)
            {
                _version = "11";
            }
            else
            {
                _version = dirname.Substring(0, index);
            }
        }
        /// <summary>
        /// Try to get the user path for 12d model
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool GetUserPath(out string path)
        {
            // Nodes go in the UserPath for 12d Model, and it can be in
            // either of 32/64 bit registries, depending on bittedness of
            // the 12d executable. First check the 32-bit registry
            path = null;
            RegistryKey hkm = null;

            // Opening the 32-bit view explicitly makes the lookup the same whether this program
            // itself runs as 32- or 64-bit.
            hkm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            if (GetUserPath(hkm, out path))
            {
                return true;
            }
            else
            {
                // A 32-bit system has no 64-bit view to try, so a miss in the 32-bit view is
                // final.
                if (!Environment.Is64BitOperatingSystem)
                {
                    return false;
                }
                else
                {
                    hkm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                    // path is reassigned by this call, so a failed 64-bit lookup leaves it null.
                    return GetUserPath(hkm, out path);
                }
            }
        }

        private bool GetUserPath(RegistryKey lkm, out string path)
        {
            path = null;
            // Looks under the App Paths entry for the executable, in a subkey named after the
            // version, opened read-only; a missing subkey returns false with path null.
            RegistryKey tkey = lkm.OpenSubKey(string.Format(@"Software\Microsoft\Windows\CurrentVersion\App Paths\oblazo.exe\{0}", _version), false);
            if (tkey == null)
            {
                return false;
            }
            // A missing UserPath value reads as an empty string, and an empty value counts as not
            // found, so the caller moves on to the next registry view or the fallback folder.
            path = tkey.GetValue("UserPath", "").ToString();
            tkey.Close();
            if (!string.IsNullOrEmpty(path))
            {
                return true;
            }
            return false;
        }

        private void cancel_button_Click(object sender, EventArgs e)
        {
            // Any answer other than Yes keeps the dialog open.
            if (MessageBox.Show(this, "Are you sure you wish to cancel this nodes installation?",
                "12d Nodes Installer", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            this.Close();
        }
        /// <summary>
        /// Get the list of nodes in a supplied v10 nodes file
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        internal static XmlNodeList GetNodes(string file)
        {
            // A null resolver stops the loader from fetching external DTDs or entities that the
            // file refers to.
            var sourceXmlDoc = new XmlDocument { XmlResolver = null };
            sourceXmlDoc.Load(file);
            XmlNamespaceManager ns = new XmlNamespaceManager(sourceXmlDoc.NameTable);
            // XPath names without a prefix match only elements with no namespace, so every step in
            // the query must use this prefix.
            ns.AddNamespace("td", "http://www.12d.com/schema/xml12d-10.0");
            // get the source nodes
            var nodes = sourceXmlDoc.LastChild.SelectNodes("td:nodes/td:client", ns);
            // Selects client elements under nodes beneath the document's last top-level node; a
            // file without them yields an empty list, and malformed XML throws from Load to the
            // caller.
            return nodes;
        }
        private void install_button_Click(object sender, EventArgs e)
        {
            try
            {
                var src_file = file_box.Text;
                if (!File.Exists(src_file))
                {
                    MessageBox.Show(this, "The supplied nodes file, " + src_file + ", does not exist!",
                        "12d Nodes Installer",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                var dest_file = existing_file_box.Text;
                // Check the dest folder exists
                var dest_folder = Path.GetDirectoryName(dest_file);
                // CreateDirectory builds every missing level, so the later copy or save has a
                // folder to write into.
                if (!Directory.Exists(dest_folder))
                {
                    Directory.CreateDirectory(dest_folder);
                }
                // try to open the dest file for writing
                var file_exists = false;
                if (File.Exists(dest_file))
                {
                    var attr = File.GetAttributes(dest_file);
                    // Read-only is cleared first so that the write check and the later overwrite
                    // do not fail on the attribute alone.
                    File.SetAttributes(dest_file, attr & ~FileAttributes.ReadOnly);
                    file_exists = true;
                    // check we can write to the dest path
                    try
                    {
                        // Opening for write and closing at once tests access; File.OpenWrite does
                        // not truncate, so the existing content is left intact.
                        using (FileStream fs = File.OpenWrite(dest_file))
                        {
                        }
                    }
                    catch
                    {
                        MessageBox.Show(this, "Unable to open " + dest_file + " for writing!",
                            "12d Nodes Installer", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                

                // Stays empty unless a backup is made; only then does the final message name the
                // backup file.
                var backup_name = "";
                // now perform the desired merge operation
                if (op_box.SelectedIndex == 1)
                {
                    // Replace asks for confirmation only when a destination already exists; a new
                    // destination is copied without asking.
                    if (file_exists && MessageBox.Show(this, "Are you sure you wish to replace your existing file?",
                        "12d Nodes Installer", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return;
                    }
                    // backup the existing file
                    if (file_exists)
                    {
                        backup_name = Backup(dest_file);
                    }
                    // Overwriting is allowed because the old file, if any, was backed up just
                    // before.
                    File.Copy(src_file, dest_file, true);            
                }
                else if (op_box.SelectedIndex == 2)
                {
                    // first see if we need to do an append if the dest file doesn't already exist
                    if (!File.Exists(dest_file))
                    {
                        // With no destination, append is a plain copy; this path returns early, so
                        // no completion message appears and the dialog stays open.
                        File.Copy(src_file, dest_file, true);
                        // set read/write attribute on the file
                        var attr = File.GetAttributes(dest_file);
                        File.SetAttributes(dest_file, attr & ~FileAttributes.ReadOnly);
                        return;
                    }
                    else
                    {
                        try
                        {
                            var dest_dom = new XmlDocument { XmlResolver = null };
                            dest_dom.Load(dest_file);
                            XmlNamespaceManager mgr = new XmlNamespaceManager(dest_dom.NameTable);
                            mgr.AddNamespace("td", "http://www.12d.com/schema/xml12d-10.0");
                            // Both files are parsed before the destination is changed, so a parse
                            // failure in either goes to the catch below while the file is still
                            // untouched.
                            var nodes = GetNodes(src_file);

                            // get the target nodes
                            XmlNode target_nodes = dest_dom.LastChild.SelectSingleNode("td:nodes", mgr);
                            foreach (XmlNode src in nodes)
                            {
                                // Nodes from another document must be imported into this one
                                // before they can be added; the deep import brings their child
                                // elements along.
                                XmlNode imported = dest_dom.ImportNode(src, true);
                                // Source clients go after the existing children: existing A,B with
                                // source X,Y gives A,B,X,Y. Duplicates are not checked.
                                target_nodes.AppendChild(imported);
                            }
                            // backup the existing file
                            if (file_exists)
                            {
                                // The backup is made only after the merge has succeeded in memory,
                                // just before the save overwrites the file.
                                backup_name = Backup(dest_file);
                            }
                            dest_dom.Save(dest_file);
                        }
                        catch
                        {
                            // A failed merge, such as a destination in another XML layout or one
                            // with no nodes element, offers a full replace; declining returns
                            // without copying the source over the file.
                            if (file_exists && MessageBox.Show(this, 
                                "This file can not be appended to - it may be an old format nodes file. Do you wish to replace it instead?",
                                "12d Nodes Installer", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                            {
                                return;
                            }
                            // backup the existing file
                            if (file_exists)
                            {
                                backup_name = Backup(dest_file);
                            }
                            File.Copy(src_file, dest_file, true);
                        }
                    }
                }
                else if (op_box.SelectedIndex == 0)
                {
                    // first see if we need to do a prepend if the dest file doesn't already exist
                    if (!File.Exists(dest_file))
                    {
                        File.Copy(src_file, dest_file, true);
                        // set read/write attribute on the file
                        var attr = File.GetAttributes(dest_file);
                        File.SetAttributes(dest_file, attr & ~FileAttributes.ReadOnly);
                        return;
                    }
                    else
                    {
                        try
                        {
                            var dest_dom = new XmlDocument { XmlResolver = null };
                            dest_dom.Load(dest_file);
                            XmlNamespaceManager mgr = new XmlNamespaceManager(dest_dom.NameTable);
                            mgr.AddNamespace("td", "http://www.12d.com/schema/xml12d-10.0");
                            var nodes = GetNodes(src_file);

                            // get the target nodes
                            XmlNode target_nodes = dest_dom.LastChild.SelectSingleNode("td:nodes", mgr);

                            // The children are copied into a separate list before removal, because
                            // removing from the live ChildNodes collection while walking it would
                            // skip entries.
                            var current_nodes = target_nodes.ChildNodes.OfType<XmlNode>().ToList();

                            current_nodes.ForEach(node => target_nodes.RemoveChild(node));

                            var index = 0;
                            foreach (XmlNode src in nodes)
                            {
                                XmlNode imported = dest_dom.ImportNode(src, true);
                                // Inserting at a rising index keeps the source order at the front:
                                // existing A,B with source X,Y becomes X,Y,A,B.
                                current_nodes.Insert(index++, imported);
                            }

                            // Readd all the nodes
                            foreach(var node in current_nodes)
                            {
                                // Appending the whole list rebuilds the nodes element in the new
                                // order; the old children were detached above, so each one goes in
                                // once.
                                target_nodes.AppendChild(node);
                            }

                            // backup the existing file
                            if (file_exists)
                            {
                                backup_name = Backup(dest_file);
                            }
                            dest_dom.Save(dest_file);
                        }
                        catch
                        {
                            if (file_exists && MessageBox.Show(this,
                                "This file can not be prepended to - it may be an old format nodes file. Do you wish to replace it instead?",
                                "12d Nodes Installer", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                            {
                                return;
                            }
                            // backup the existing file
                            if (file_exists)
                            {
                                backup_name = Backup(dest_file);
                            }
                            File.Copy(src_file, dest_file, true);
                        }
                    }
                }

                // Every path that reaches this point clears read-only on the result, which a
                // copied file can carry over from its source.
                var new_attr = File.GetAttributes(dest_file);
                File.SetAttributes(dest_file, new_attr & ~FileAttributes.ReadOnly);

                var msg = "Nodes update completed!";
                // backup_name is empty when nothing was backed up, so the extra line appears only
                // after a backup.
                if (!string.IsNullOrWhiteSpace(backup_name))
                {
                    msg += "\nOld nodes backed up to: " + backup_name;
                }

                MessageBox.Show(this, msg,
                            "12d Nodes Installer", MessageBoxButtons.OK, MessageBoxIcon.Information);

                // The dialog closes only on success; each error path above returns with it still
                // open, so the user can change the inputs and try again.
                this.Close();
                return;
            }
            catch (IOException)
            {
                // File locks and sharing violations surface as IOException and get this message;
                // any other exception is reported with its own text below.
                MessageBox.Show(this, "Unable to update target nodes file! Is the file being used by 12d Model already?",
                    "12d Nodes Installer", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "An unexpected error occurred! Error: - " + ex.Message,
                    "12d Nodes Installer", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        // backup the supplied file if it exists
        private string Backup(string file)
        {
            // Returns null when there is no file to back up.
            if (File.Exists(file))
            {
                var dirname = Path.GetDirectoryName(file);
                var name = Path.GetFileName(file);
                // backup the old file
                var index = 1;
                // Puts a number before the extension and raises it until the name is free: with
                // nodes.4d and nodes.1.4d present, the backup becomes nodes.2.4d.
                var dest_name = Path.Combine(dirname, string.Format("{0}.{1}{2}", Path.GetFileNameWithoutExtension(name), index, Path.GetExtension(name)));
                while (File.Exists(dest_name))
                {
                    index += 1;
                    dest_name = Path.Combine(dirname, string.Format("{0}.{1}{2}", Path.GetFileNameWithoutExtension(name), index, Path.GetExtension(name)));
                }
                try
                {
                    // Copying without overwrite means an earlier backup is never replaced.
                    File.Copy(file, dest_name);
                }
                catch (Exception ex)
                {
                    // Without its backup the old file must not be overwritten.
                    throw new IOException("Unable to back up " + file + " to " + dest_name, ex);
                }
                // The caller shows this path in the completion message.
                return dest_name;
            }

            return null;
        }

        private void browse_button_Click(object sender, EventArgs e)
        {
            var dialog = new OpenFileDialog();
            dialog.Title = "Select a nodes file to install";
            // The version goes into the filter pattern, e.g. version 11 lists files matching *.4d
            // and *.oblazo11n.
            dialog.Filter = string.Format("All nodes file|*.4d;*.oblazo{0}n|*.4d (Nodes file)|*.4d|*.oblazo{0}n (V{0} nodes file)|*.oblazo{0}n", _version);
            dialog.CheckFileExists = true;

            if (dialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            file_box.Text = dialog.FileName;
        }
        private void inspect_new_button_Click(object sender, EventArgs e)
        {
            var file = manageTextBox.Text;
            // Blank and missing paths get the same message, so the viewer is only opened on a file
            // that exists.
            if (string.IsNullOrWhiteSpace(file) || !File.Exists(file))
            {
                MessageBox.Show(this, "The supplied nodes file, " + file + ", does not exist!",
                    "12d Nodes Installer",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // check the file is a valid nodes file
            try
            {
                var xmlDoc = new XmlDocument { XmlResolver = null };
                // Checks only that the file parses as XML, not that it holds nodes in the expected
                // layout.
                xmlDoc.Load(file);
            }
            catch
            {
                MessageBox.Show("The supplied file is not a valid v" + _version + " nodes file!",
                    "12d Nodes Installer", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The viewer is shown modally, so this handler finishes only after the viewer closes.
            var frm = new ViewNodesForm(file,_version);
            frm.StartPosition = FormStartPosition.CenterParent;
            frm.ShowDialog(this);
        }

        private void browse_destination_button_Click(object sender, EventArgs e)
        {
            var dialog = new SaveFileDialog();
            dialog.Title = "Select a destination file";
            dialog.Filter = string.Format("*.4d (Nodes file)|*.4d", _version);
            dialog.FilterIndex = 1;
            dialog.RestoreDirectory = true;
            // Choosing an existing file raises no warning here; the install step asks before a
            // replace and backs up the old file before changing it.
            dialog.OverwritePrompt = false;


            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            existing_file_box.Text = dialog.FileName;
        }

        private void browse_manage_file_button_Click(object sender, EventArgs e)
        {
            var dialog = new OpenFileDialog();
            dialog.Title = "Select a nodes file";
            dialog.Filter = string.Format("All nodes file|*.4d;*.oblazo{0}n|*.4d (Nodes file)|*.4d|*.oblazo{0}n (V{0} nodes file)|*.oblazo{0}n", _version);
            dialog.CheckFileExists = true;

            if (dialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            // Only the Manage tab's path changes; the Install tab's source box is left as it is.
            manageTextBox.Text = dialog.FileName;
        }
    }
}
