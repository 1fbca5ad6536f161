/*
 * Static helpers: AddProperty rewrites a class's own source file to insert a new string property,
 * Convert writes a new PcWorxProjectRoot to a fixed XML file, and StringToByte turns hexadecimal
 * text into bytes. AddProperty keeps a static dictionary across calls, so each property name is
 * written at most once per type in a process run. The path field fixes the folder whose .cs files
 * it edits.
 */
using BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager
{
    internal static class Helper
    {
        /// <summary>
        /// Returns true when the property is written or was already recorded, and false if any step
        /// throws, for example on a null obj or a missing source file.
        /// </summary>
        internal static bool AddProperty(object obj, string property)
        {
            try
            {
                bool isFirstPropertyOfClass = false;

                if (!properties.ContainsKey(obj.GetType().Name))
                {
                    properties.Add(obj.GetType().Name, new List<string>());
                    isFirstPropertyOfClass = true;
                }

                // A repeated name is reported as success without touching the file, so the same
                // property is never inserted twice in one run.
                if (properties[obj.GetType().Name].Contains(property))
                {
                    return true;
                }
                else
                {
                    properties[obj.GetType().Name].Add(property);
                }

                // aktuelle .cs-Datei des jeweiligen Objektes laden
                TextReader reader = new StreamReader(System.IO.Path.Combine(path, obj.GetType().Name + ".cs"));

                // Schreibstrom über temporäre Datei öffnen
                TextWriter writer = new StreamWriter(@"C:\tmp.txt");

                // The foreground colour is saved and restored, so only this message appears in
                // magenta.
                System.ConsoleColor currentForeColor = System.Console.ForegroundColor;
                System.Console.ForegroundColor = System.ConsoleColor.Magenta;
                System.Console.WriteLine("Property \"" + property + "\" in der Klasse \"" + obj.GetType().Name + "\" angelegt.");
                System.Console.ForegroundColor = currentForeColor;

                string strLine;
                // kopieren bis einschließlich der Zeile nach der Klassendeklaration
                while ((strLine = reader.ReadLine()) != null)
                {
                    writer.WriteLine(strLine);

                    if (strLine.Contains("class " + obj.GetType().Name))
                    {
                        // If no line contains the declaration, the loop above consumes the whole
                        // file and the new property is appended after its last line.
                        writer.WriteLine(reader.ReadLine());
                        break;
                    }
                }

                // neue Property einfügen
                writer.WriteLine("      public string " + property + " { get; set; }");

                // isFirstPropertyOfClass is true only for the first property of a class in this run.
                if (isFirstPropertyOfClass)
                {
                    writer.WriteLine();
                }

                // Rest der Datei übernehmen
                while ((strLine = reader.ReadLine()) != null)
                {
                    writer.WriteLine(strLine);
                }

                // Datei schließen..
                reader.Close();
                writer.Close();

                File.Copy("C:\\tmp.txt", System.IO.Path.Combine(path, obj.GetType().Name + ".cs"), true);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates a new PcWorxProjectRoot, serializes it as XML to a fixed file with
        /// FileMode.Create, which replaces any earlier file there, and returns that same object.
        /// </summary>
        internal static PcWorxProjectRoot Convert(SimaticManagerProject simaticManagerProject)
        {
            PcWorxProjectRoot pcWorxProjectRoot = new PcWorxProjectRoot();

            FileStream fs = new FileStream(@"C:\SimaticManagerToPcWorx.xml", FileMode.Create, FileAccess.Write);
            XmlSerializer writer = new XmlSerializer(typeof(PcWorxProjectRoot));

            writer.Serialize(fs, pcWorxProjectRoot);

            fs.Close();

            return pcWorxProjectRoot;
        }

        /// <summary>
        /// Reads four hex pairs at offsets 0, 2, 4 and 6, for example "0A1B2C3D" gives {0x0A, 0x1B,
        /// 0x2C, 0x3D}, that is 10, 27, 44 and 61. Characters after the eighth are ignored, and a
        /// shorter string makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        internal static byte[] StringToByte(string str)
        {
            byte[] ret = new byte[4];
            ret[0] = StringToByte(str, 0);
            ret[1] = StringToByte(str, 2);
            ret[2] = StringToByte(str, 4);
            ret[3] = StringToByte(str, 6);

            return ret;
        }

        /// <summary>
        /// Non-hex characters throw FormatException. HexNumber also allows leading and trailing
        /// white space, so " A" parses as 10.
        /// </summary>
        internal static byte StringToByte(string str, int offset)
        {
            return byte.Parse(str.Substring(offset, 2), NumberStyles.HexNumber);
        }

        /// <summary>
        /// Keyed by the type's short Name; each list holds the property names already added for
        /// that type in this run.
        /// </summary>
        private static Dictionary<string, List<string>> properties = new Dictionary<string, List<string>>();
        private static string path = @"D:\__TFS\WoVPink\W_Products\WP_SignalConnection\WPQ_ImportExportWizards\PcWorxXMLImport\" + nameof(SimaticManager);
    }
}
