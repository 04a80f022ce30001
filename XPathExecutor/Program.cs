/*
 * Tests whether an XPath expression matches anything in an XML file, returning 1 for a match, 0
 * for none, and -1 for too few arguments or an XML or XPath error. The namespace declarations are
 * gathered from the file so prefixed names in the expression resolve, and when a default namespace
 * is present the expression is rewritten so its unprefixed names go through the prefix dn.
 */
using System;
using System.Xml;
using System.Xml.XPath;

namespace XPathExecutor
{
    class Program
    {
        /// <summary>
        /// The prefix under which the default namespace is registered and which the rewrite
        /// inserts.
        /// </summary>
        const string DefaultNamespacePrefix = "dn";

        /// <summary>
        /// XPath 1.0 has no default namespace, so an unprefixed name matches only elements in no
        /// namespace; each rule below prefixes names in one position: a first step, steps after
        /// slashes, after an axis, in predicates, a last step, a lone name, a function's first
        /// argument. For example root/item[name] becomes dn:root/dn:item[dn:name]: the first rule
        /// prefixes root, the second item, the fourth name.
        /// </summary>
        static string FixupXpathExpressionWithDefaultNamespace(string expr)
        {
            string xpath = expr;

            xpath = System.Text.RegularExpressions.Regex.Replace(xpath, @"^(?!::)([^/:]+)(?=/)", DefaultNamespacePrefix + ":$1");
            xpath = System.Text.RegularExpressions.Regex.Replace(xpath, @"/([^/:\*\(]+)(?=[/\[])", "/" + DefaultNamespacePrefix + ":$1");
            xpath = System.Text.RegularExpressions.Regex.Replace(xpath, @"::([A-Za-z][^/:*]*)(?=/)", "::" + DefaultNamespacePrefix + ":$1");
            xpath = System.Text.RegularExpressions.Regex.Replace(xpath, @"\[([A-Za-z][^/:*\(]*)(?=[\[\]])", "[" + DefaultNamespacePrefix + ":$1");
            xpath = System.Text.RegularExpressions.Regex.Replace(xpath, @"/([A-Za-z][^/:\*\(]*)(?!<::)$", "/" + DefaultNamespacePrefix + ":$1");
            xpath = System.Text.RegularExpressions.Regex.Replace(xpath, @"^([A-Za-z][^/:]*)$", DefaultNamespacePrefix + ":$1");
            xpath = System.Text.RegularExpressions.Regex.Replace(xpath, @"([A-Za-z][-A-Za-z]+)\(([^/:\.,\(\)]+)(?=[,\)])", "$1(" + DefaultNamespacePrefix + ":$2");

            return xpath;
        }

        static int Main(string[] args)
        {
            // Needs the file and the expression; further arguments are ignored.
            if (args.Length < 2)
            {
                Console.WriteLine("Number of arguments must be greater or equal 3");
                return -1;
            }

            try
            {
                string fileName = args[0];

                XmlDocument doc = new XmlDocument();
                // With no resolver, external resources the file refers to are not fetched while it
                // loads.
                doc.XmlResolver = null;
                doc.Load(fileName);
                XmlNamespaceManager nsManager = new XmlNamespaceManager(doc.NameTable);

                // The file is read a second time into an XPathDocument only to find its namespace
                // declarations; the query itself runs on the XmlDocument.
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                readerSettings.DtdProcessing = DtdProcessing.Parse;
                readerSettings.XmlResolver = null;

                XPathDocument docNav;
                using (XmlReader reader = XmlReader.Create(fileName, readerSettings))
                {
                    docNav = new XPathDocument(reader);
                }

                XPathNavigator nav = docNav.CreateNavigator();

                // For a namespace node, .. is its element and ../.. that element's parent, so this
                // keeps only namespaces whose URI is not already in scope on the parent: where
                // they are declared, rather than one copy per element.
                XPathNodeIterator it = nav.Select(@"//namespace::*[name() != 'xml'][not(../../namespace::*=.)]");

                bool defaultNamespaceFound = false;

                while (it.MoveNext())
                {
                    XPathNavigator node = it.Current;
                    if (node.NodeType == XPathNodeType.Namespace)
                    {
                        string namespaceUri = node.Value;
                        // The default namespace's node has an empty name, and it is registered
                        // under dn.
                        if (node.Name.Length == 0)
                        {
                            defaultNamespaceFound = true;
                            nsManager.AddNamespace(DefaultNamespacePrefix, namespaceUri);
                        }
                        else
                        {
                            nsManager.AddNamespace(node.Name, namespaceUri);
                        }
                    }
                }

                string xpathExpr;
                if (defaultNamespaceFound)
                {
                    xpathExpr = FixupXpathExpressionWithDefaultNamespace(args[1]);
                }
                else
                {
                    xpathExpr = args[1];
                }

                XmlElement root = doc.DocumentElement;

                // Running from the root with the manager resolves the prefixes; only whether a
                // first match exists matters.
                XmlNode match = root.SelectSingleNode(xpathExpr, nsManager);

                if (match == null)
                {
                    return 0;
                }
                return 1;
            }
            catch (XmlException exc)
            {
                Console.WriteLine("Exception: " + exc.ToString());
                return -1;
            }
            catch (XPathException exc)
            {
                Console.WriteLine("Exception: " + exc.ToString());
                return -1;
            }
        }
    }
}
