/*
 * Reports the Win10Pcap driver version from the pcap library version string. It accepts only
 * strings with the WinPcap version prefix, cuts the text between a fixed offset and the first
 * closing parenthesis, and extracts three numbers from it. A library that cannot be loaded or text
 * that does not parse yields null. Because it accepts the same prefix as WinPcapAdapter, the two
 * differ only in how they parse the text and in the minimum version they require.
 */
using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

using BelneVel.Dtms.Base.Ethernet.Pcap;

namespace BelneVel.Dtms.Base.Ethernet.WinPcap
{
    public class Win10PcapAdapter : PcapAdapter
    {
        public override string DriverName => "Win10PCap";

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

                if (version == null || !version.StartsWith("WinPcap version "))
                {
                    return null;
                }

                version = version.Substring(23);
                version = version.Substring(0, version.IndexOf(')'));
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

        public override Version MinimumDriverVersion => new Version(10, 2, 0);

        protected string ExtractVersion(string versionInfo)
        {
            string packetDllInformation = "packet.dll";
            // The first packet.dll label is removed before splitting so that it cannot contribute
            // digits to the version parts.
            versionInfo = versionInfo.Remove(versionInfo.IndexOf(packetDllInformation, StringComparison.Ordinal), packetDllInformation.Length);
            string[] elements = versionInfo.Split(',', '.');

            string major = Regex.Match(elements[0], @"\d+").Value;
            string minor = Regex.Match(elements[1], @"\d+").Value;
            string build = Regex.Match(elements[2], @"\d+").Value;

            return major + "." + minor + "." + build;
        }
    }
}
