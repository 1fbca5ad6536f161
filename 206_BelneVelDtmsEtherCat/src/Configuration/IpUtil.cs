using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using BelneVel.Common.Configuration;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common.Interfaces.Common;

namespace BelneVel.Dtms.EtherCat.Configuration
{
    /// <summary>
    /// Klasse enthält die IP-Adressfindungsmethoden.
    /// </summary>
    public static class IpUtil
    {
        /// <summary>
        /// IP-Adressmuster.
        /// </summary>
        private const string Pattern = @"\d+\.\d+\.\d+\.\d+";

        /// <summary>
        /// Private Feldvariablen
        /// Fallback/Standardadresse für VXWorks.
        /// </summary>
        private static readonly IPAddress FallbackVxWorksAddress = new IPAddress(new byte[] {192, 168, 0, 2});

        /// <summary>
        /// Fallback/Standardadresse für Windows.
        /// </summary>
        private static readonly IPAddress FallbackWindowsAddress = new IPAddress(new byte[] {192, 168, 0, 1});

        /// <summary>
        /// Pfad zur KRC-Configurationsdatei.
        /// </summary>
        private static readonly string KnetConfigFilePath = @"C:\KRC\ROBOTER\Config\User\Common\VxWin\knet.config";

        /// <summary>
        /// Standardadresse.
        /// </summary>
        private static readonly IPAddress ZeroAddress = new IPAddress(new byte[4]);

        /// <summary>
        /// Bestimmt und legt die IP-Adresse für die Diagnose fest. Die Adresse 0.0.0.0 wird als ungültig betrachtet.
        /// Ausschließlich für Root-DTM aufrufen.
        /// </summary>
        /// <param name="dtmBase">das Basis-DTM.</param>
        /// <returns>die IP-Adresse für die Diagnose.</returns>
        public static IPAddress SetDiagnosisIpAddress(IDtmBase dtmBase)
        {
            // Wert ist null oder 0.0.0.0.
            if (dtmBase?.RemoteIp == null || dtmBase.RemoteIp.Equals(ZeroAddress))
            {
                return ZeroAddress;
            }

            // The Windows address is swapped for the VxWorks address only when both the KRC
            // release and software versions are set. Otherwise the configured address is returned
            // as it is.
            if (!ApplicationEnvironment.Current.KRCReleaseVersion.IsNullOrWhiteSpace() &&
                !ApplicationEnvironment.Current.KRCSoftwareVersion.IsNullOrWhiteSpace()
                && dtmBase.RemoteIp.Equals(GetWindowsAddress()))
            {
                // This writes back to the DTM, so later reads of RemoteIp see the VxWorks address.
                dtmBase.RemoteIp = GetVxWorksAddress();
            }

            return dtmBase.RemoteIp;
        }

        /// <summary>
        /// Holt die Diagnose-IP-Adresse.
        /// </summary>
        /// <param name="type">der KRC-Typ.</param>
        /// <param name="fallback">die Fallback-IP-Adresse.</param>
        /// <returns>die Diagnose-IP-Adresse.</returns>
        private static IPAddress GetAddress(string type, IPAddress fallback)
        {
            // Gibt WINDOWS_ADDR/VXWORKS_ADDR zurück.
            if (!File.Exists(KnetConfigFilePath))
            {
                // If knet.config is missing, the built-in default for the requested type is used.
                return fallback;
            }

            // Lines are read lazily in file order, and the first usable match wins.
            foreach (string sLine in File.ReadLines(KnetConfigFilePath))
            {
                // A line must contain the type key. Any line with a semicolon is skipped, even if
                // it holds the key.
                if (!sLine.Contains(type) || sLine.Contains(";"))
                {
                    continue;
                }

                IPAddress address;
                // When no dotted quad is found, Match yields an empty value and TryParse leaves
                // address null. The loop then moves on to the next line.
                IPAddress.TryParse(Regex.Match(sLine, Pattern).Value, out address);
                if (address != null)
                {
                    return address;
                }
            }

            // This is reached when no line gave a parsable address.
            return fallback;
        }

        /// <summary>
        /// Holt die VxWorks-IP-Adresse.
        /// </summary>
        /// <returns>Die VxWorks-IP-Adresse.</returns>
        private static IPAddress GetVxWorksAddress()
        {
            // The key is matched case-sensitively as a substring, so "VXWORKS" anywhere in a line
            // qualifies.
            return GetAddress("VXWORKS", FallbackVxWorksAddress);
        }

        /// <summary>
        /// Holt die Windows-IP-Adresse.
        /// </summary>
        /// <returns>Die Windows-IP-Adresse.</returns>
        private static IPAddress GetWindowsAddress()
        {
            return GetAddress("WINDOWS", FallbackWindowsAddress);
        }
    }
}
