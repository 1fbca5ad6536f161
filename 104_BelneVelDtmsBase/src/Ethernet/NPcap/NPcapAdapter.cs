/*
 * Reports the installed Npcap driver by reading the pcap library version string, rejecting any
 * string without the Npcap prefix, and parsing the rest into a Version. A missing library or
 * unparsable text yields null.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using BelneVel.Dtms.Base.Ethernet.Pcap;

namespace BelneVel.Dtms.Base.Ethernet.NPcap
{
    public class NPcapAdapter : PcapAdapter
    {
        public override string DriverName => "NPCap";

        public override Version DriverVersion
        {
            get
            {
                string version;
                try
                {
                    version = Marshal.PtrToStringAnsi(PcapWrapper.LibraryVersion());
                }
                catch (DllNotFoundException)
                {
                    return null;
                }

                if (version == null || !version.StartsWith("Npcap"))
                {
                    return null;
                }

                // The text after the fixed offset is cut at the first comma before digit
                // extraction.
                version = version.Substring(14);
                version = version.Substring(0, version.IndexOf(','));
                try
                {
                    return new Version(ExtractVersion(version));
                }
                catch (FormatException)
                {
                    return null;
                }
            }
        }

        public override Version MinimumDriverVersion => new Version(0, 93, 0);

        protected string ExtractVersion(string versionInfo)
        {
            // Splits on commas and periods and keeps only the digit run from each of the first
            // three parts.
            var elements = versionInfo.Split(',', '.').ToList();

            string major = Regex.Match(elements[0], @"\d+").Value;
            string minor = Regex.Match(elements[1], @"\d+").Value;

            // A two-part input gets a build of 0, so "1.2" gives "1.2.0".
            if (elements.Count < 3) elements.Add("0");

            string build = Regex.Match(elements[2], @"\d+").Value;

            return major + "." + minor + "." + build;
        }
    }
}
