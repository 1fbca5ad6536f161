/*
 * Reports the WinPcap driver version by requiring the WinPcap version prefix in the library
 * version string and parsing the text between that prefix and the next space directly as a
 * Version. A missing library or a parse failure yields null.
 */
using System;
using System.Runtime.InteropServices;

using BelneVel.Dtms.Base.Ethernet.Pcap;

namespace BelneVel.Dtms.Base.Ethernet.WinPcap
{
    public class WinPcapAdapter : PcapAdapter
    {
        public override string DriverName => "WinPCap";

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

                // For example, text starting "WinPcap version 4.1.3 " yields 4.1.3.
                version = version.Substring(16);
                version = version.Substring(0, version.IndexOf(' '));
                try
                {
                    return new Version(version);
                }
                catch (FormatException)
                {
                    return null;
                }
            }
        }

        public override Version MinimumDriverVersion => new Version(4, 1, 3);
    }
}
