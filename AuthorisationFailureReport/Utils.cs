/*
 * Counts pairs of string keys and provides file helpers that report failures through message boxes
 * instead of throwing. MultiDictionary keeps a count for each second key under a first key. Utils
 * collects every file path under a directory tree, appends an extension when it is missing, and
 * writes text to disk while updating a status label.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace AuthorisationFailureReport
{
    class MultiDictionary
    {
        /// <summary>
        /// Raises the count for the pair, creating the inner dictionary or entry at 1 on first
        /// sight; adding ("a","x") twice makes Get("a","x") return 2.
        /// </summary>
        public void Add(string Key1, string Key2)
        {
            if (data.ContainsKey(Key1))
            {
                if (data[Key1].ContainsKey(Key2))
                {
                    data[Key1][Key2]++;
                }
                else
                {
                    data[Key1].Add(Key2, 1);
                }
            }
            else
            {
                SortedDictionary<string, int> Dict = new SortedDictionary<string, int>();
                Dict.Add(Key2, 1);
                data.Add(Key1, Dict);
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException when either key is absent, so check KeyExists first.
        /// </summary>
        public int Get(string Key1, string Key2)
        {
            return data[Key1][Key2];
        }

        public bool KeyExists(string Key1)
        {
            return data.ContainsKey(Key1);
        }

        public bool KeyExists(string Key1, string Key2)
        {
            return data.ContainsKey(Key1) && data[Key1].ContainsKey(Key2);
        }

        /// <summary>
        /// Hands out the live dictionary, so changes made by callers alter these counts.
        /// </summary>
        public Dictionary<string, SortedDictionary<string, int>> GetData()
        {
            return data;
        }
        
        public SortedDictionary<string, int> GetData(string Key1)
        {
            return data[Key1];
        }

        public void Clear()
        {
            data.Clear();
        }

        /// <summary>
        /// Empties the counts but keeps Key1, so KeyExists(Key1) stays true; throws if Key1 is
        /// absent.
        /// </summary>
        public void Clear(string Key1)
        {
            data[Key1].Clear();
        }

        private Dictionary<string, SortedDictionary<string, int>> data = new Dictionary<string, SortedDictionary<string, int>>();
    }

    class Utils
    {
        public static List<string> GetFilesRecursively(string directory)
        {
            try
            {
                List<string> files = new List<string>();
                files.AddRange(Directory.GetFiles(directory));

                // A subdirectory that fails is caught in its own call, shows a message and adds
                // nothing, while its siblings are still scanned.
                foreach (var subDirectory in Directory.GetDirectories(directory))
                {
                    files.AddRange(GetFilesRecursively(subDirectory));
                }

                return files;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error");
            }

            return new List<string>();
        }

        public static string AddExtension(string path, string extension)
        {
            // The check ignores case, so "report.CSV" with ".csv" comes back unchanged.
            if (!path.EndsWith(extension, StringComparison.InvariantCultureIgnoreCase))
            {
                path += extension;
            }
            return path;
        }

        public static string SuccessFileWrite = "✔ File successfully saved to: {0}";
        public static string FailureFileWrite = "✘ File failed saving to path: {0}";
        public static void SaveFile(string Filename, string Contents, Label Status)
        {
            try
            {
                File.WriteAllText(Filename, Contents);
                // Relative names are shown resolved against the current directory.
                Status.Text = string.Format(SuccessFileWrite, Path.GetFullPath(Filename));
            }
            catch (Exception e)
            {
                Status.Text = string.Format(FailureFileWrite, Path.GetFullPath(Filename));
                MessageBox.Show(e.Message, "Save error");
            }
        }
    }

}
