/*
 * A command-line tool that either reports a PDF's page count or joins PDFs into one file, with the
 * outcome carried in the process exit code. When the first argument is "0", it opens the PDF named
 * by the second argument and returns its page count. Otherwise it reads a list file named by the
 * third argument and passes its lines, with the output path from the second argument, to
 * CombineMultiplePDFs. Argument and read errors map to codes from 11000 upward.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text.pdf;
using iTextSharp.text.xml;
using iTextSharp.text;


namespace PdfJoin
{
    class Program
    {
        static int Main(string[] args)
        {
            int ret;

            if (args.Length > 0 && args[0].Equals("0")) //Get page number
            {
                //Must have at least two parameters
                if (args.Length < 2)
                {
                    return 11000;
                }
                ret = 11001;
                PdfReader reader;
                try
                {
                    reader = new PdfReader(args[1]);
                    ret = reader.NumberOfPages;
                }
                catch (Exception)
                {
                    return 11002;
                }
                return ret;
            }

            //Must have at least three parameters
            if (args.Length < 3)
            {
                return 11003;
            }
            // Set before the try so that any exception, whether from reading the list or from
            // joining, exits with 11004 + 12000 = 23004, because ret is only overwritten once
            // CombineMultiplePDFs returns normally.
            ret = 11004;
            string[] inFiles;
            try
            {
                // Each line of the list file is one record for CombineMultiplePDFs to parse.
                inFiles = System.IO.File.ReadAllLines(args[2]);
                ret = CombineMultiplePDFs(inFiles, args[1]);
            }
            catch (Exception)
            {
                return ret + 12000;
            }

            return ret;

        }


        /**
 * Appends all PDFs/specified pages into a new PDF.
 *
 * @param fileNames an array of the files that we are going to append
 * @param outFile the file that is resulting from this action
 * @throws Exception
 */
        public static int CombineMultiplePDFs(string[] fileNames, string outFile)
        {
            Document document = new Document();
            // FileMode.Create replaces any existing file at the output path.
            PdfCopy copy = new PdfCopy(document, new FileStream(outFile, FileMode.Create));
            if (copy == null)
                return 1;

            // The document is opened before the loop because the copier writes pages into it.
            document.Open();
            foreach(string fileName in fileNames)
            {
                if (fileName.Length >= 1)
                { 
                        // A record needs at least four semicolon-separated fields: field 0 is a
                        // flag, field 1 the input path and field 3 a comma-separated page list;
                        // lines with fewer fields are skipped.
                        string[] fileInfos = fileName.Split(';');
                    if (fileInfos.Length >= 4)
                    { 
                            string inFile;
                            int fileOrNot;
                            bool isFile = false;
                            // A non-numeric flag leaves isFile false, so only a flag of exactly 1
                            // includes the record.
                            if (int.TryParse(fileInfos[0], out fileOrNot))
                            {
                                isFile = fileOrNot==1;
                            }
                            if (isFile)
                            {
                                inFile = fileInfos[1];
                                string pages = fileInfos[3];
                                string[] spages = pages.Split(',');
                                List<int> intSPages = new List<int>();
                                int intPage = 0;
                                // Entries that do not parse are dropped, so "1,x,3" gives [1, 3],
                                // and a blank list gives no numbers, which means every page is
                                // kept.
                                foreach (string spage in spages)
                                {
                                    if (int.TryParse(spage, out intPage))
                                    {
                                        intSPages.Add(intPage);
                                    }

                                }

                                // An input whose path string equals the output path is skipped.
                                if (!inFile.Equals(outFile))
                                {
                                    PdfReader reader = new PdfReader(inFile);
                                    reader.ConsolidateNamedDestinations();
                                    // Pages are numbered from 1, and listed numbers outside
                                    // 1..NumberOfPages never match, so they are ignored.
                                    for (int i = 1; i <= reader.NumberOfPages; i++)
                                    {
                                        bool keep = true;
                                        if (intSPages.Count > 0)
                                        {
                                            // With the list [2, 5] and a 3-page input, only page 2
                                            // is copied, and pages are added in file order, not
                                            // list order.
                                            keep = !(intSPages.IndexOf(i) == -1);
                                        }

                                        if (keep)
                                        {
                                            PdfImportedPage page = copy.GetImportedPage(reader, i);
                                            copy.AddPage(page);
                                        }
                                    }
                                    // Form fields are copied only from inputs that have a form.
                                    PrAcroForm form = reader.AcroForm;
                                    if (form != null)
                                        copy.CopyAcroForm(reader);
                                    reader.Close();
                                }
                            }
                    }
                }

            }
            copy.Close();
            document.Close();
            return 0;
        }
    }
}
