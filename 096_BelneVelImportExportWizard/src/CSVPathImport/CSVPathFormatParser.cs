/*
 * Reads a delimited text file line by line and turns each non-blank line into an array of doubles
 * in ParseResults. Run drives the sequence of opening the file named by ParseFileName, parsing
 * every line with SplitCharacters and ParseFormat, then closing it, and CheckResult then scans the
 * stored rows for a large jump in the length of their first three values.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

namespace BelneVel.ImportExportWizard.CSVPathImport
{
    public class CSVPathFormatParser
    {
        public CSVPathFormatParser()
        {
            // Semicolon is the default separator; ParseFormat stays unset until a caller assigns
            // it.
            SplitCharacters = new char[] { ';' };
            ParseResults = new List<double[]>();
        }

        public string ParseFileName { get; set; }

        private StreamReader StreamReader { get; set; }
        public char [] SplitCharacters { get; set; }

        public NumberFormatInfo ParseFormat { get; set; }
        public List<double []> ParseResults { get; set; }


        public void Reset()
        {
            ParseFileName = string.Empty;
            CloseFile();
            ParseResults.Clear();
        }

        private bool OpenFile()
        {
            try
            {
                // A missing, unreadable, null or empty file name is caught here and reported as
                // false instead of throwing.
                StreamReader = new StreamReader(File.OpenRead(ParseFileName));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void CloseFile()
        {
            if (StreamReader != null)
            {
                StreamReader.Close();
                StreamReader = null;
            }
        }

        /// <summary>
        /// With no open reader this reports success and adds no rows; a bad number in any line
        /// stops reading and returns false, keeping the rows parsed before it.
        /// </summary>
        private bool Parse()
        {
            if (StreamReader != null)
            {
                try
                {
                    while (StreamReader.EndOfStream == false)
                    {
                        string newLine = StreamReader.ReadLine();

                        if (ProcessLine(newLine) == false)
                        {
                            return false;
                        }
                    }
                }
                catch (IOException)
                {
                    return false;
                }
            }

            return true;
        }


        private bool ProcessLine(string line)
        {
            // Trimming first makes whitespace-only lines count as blank and get skipped.
            line = line.Trim();
            var vals = line.Split(SplitCharacters);

            if (line != String.Empty)
            {
                var lineResults = new double[vals.Length];

                for (int i = 0; i < vals.Length; i++)
                {
                    try
                    {
                        // Empty fields keep the array default, so "1;;3" becomes {1, 0, 3}.
                        if (!string.IsNullOrEmpty(vals[i]))
                        {
                            lineResults[i] = Double.Parse(vals[i], ParseFormat);
                        }
                    }
                    catch(Exception)
                    {
                        return false;
                    }
                }

                ParseResults.Add(lineResults);
            }

            return true;
        }

        public bool Run()
        {
            // Earlier results are dropped, and the file is closed whether or not opening or
            // parsing succeeded.
            ParseResults.Clear();

            bool ret = OpenFile();

            if (ret)
            {
                ret = Parse();
            }

            CloseFile();

            return ret;
        }

        /// <summary>
        /// Compares the Euclidean length of x, y, z between consecutive rows that have at least
        /// three values; shorter rows are skipped without becoming the previous row. For example,
        /// (3,4,0) has length 5, and a following (0,0,200000) differs by 199995, which is over
        /// 100000, so the result is false.
        /// </summary>
        public bool CheckResult()
        {
            double prevResult = 0.0;
            double currResult;
            bool isFirstResult = true;
            foreach (var p in ParseResults)
            {
                if (p.Length < 3)
                {
                    continue;
                }
                currResult = Math.Sqrt(Math.Pow(p[0], 2)+ Math.Pow(p[1], 2)+ Math.Pow(p[2], 2));
               if (isFirstResult)
                {
                    isFirstResult = false;
                }
               else if(Math.Abs(prevResult - currResult) > 100000)
                {
                    return false;
                }
                prevResult = currResult;
            }
            return true;
        }
    }
}
