/*
 * Reads and rewrites two values of an EtherNet/IP device by plain text search in the proxy's
 * parameter string: the address after extendedIdentifier= and the number after NumberData number=.
 * Each accessor fetches the whole parameter string afresh and cuts the quoted value out with
 * GetBetween. Each setter writes the whole edited string back through SetParameters.
 */
using System;
using Syritia.Fdt.Container;
using BelneVel.Dtms.EtherCat;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    /// <summary>
    /// Wraps an <see cref="IEtherNetIpDtm" />.
    /// </summary>
    internal class EtherNetIpDevice : ScriptingDeviceDtm, IEtherNetIpDevice
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EtherNetIpDevice"/> class.
        /// </summary>
        /// <param name="internalDtmProxy">The <see cref="IEtherNetIpDtm" /> to wrap.</param>
        internal EtherNetIpDevice(IDtmProxy internalDtmProxy)
            : base(internalDtmProxy) { }

        /// <inheritdoc />
        public string IpAddress
        {
            get
            {
                var deviceParameters = InternalDtmProxy.GetParametersAsString();
                // Returns the raw quoted text without validation; it is empty when the marker or a
                // quote is absent.
                var oldstring = GetBetween(deviceParameters, "extendedIdentifier=", "\"");
                return oldstring;
            }
            set
            {
                // The parsed ipAddr is written, not value, so the stored text is the address in
                // IPAddress's own formatting.
                if (!System.Net.IPAddress.TryParse(value, out var ipAddr))
                    throw new ArgumentException("IpAddress");
                var deviceParameters = InternalDtmProxy.GetParametersAsString();
                var oldstring = GetBetween(deviceParameters, "extendedIdentifier=", "\"");
                // string.Replace rewrites every occurrence of the marker followed by the old
                // value, not only the first.
                var newstring = deviceParameters.Replace("extendedIdentifier=\"" + oldstring,
                    $"extendedIdentifier=\"{ipAddr}");
                InternalDtmProxy.SetParameters(newstring);
            }
        }

        /// <inheritdoc />
        public uint Number
        {
            get
            {
                var deviceParameters = InternalDtmProxy.GetParametersAsString();
                var currentString = GetBetween(deviceParameters, "NumberData number=", "\"");
                // An absent marker gives an empty string here, which uint.Parse rejects with a
                // FormatException.
                return uint.Parse(currentString);
            }
            set
            {
                var deviceParameters = InternalDtmProxy.GetParametersAsString();
                var currentString = GetBetween(deviceParameters, "NumberData number=", "\"");
                var newstring = deviceParameters.Replace("NumberData number=\"" + currentString,
                    $"NumberData number=\"{value}");
                InternalDtmProxy.SetParameters(newstring);
            }
        }

        private static string GetBetween(string source, string start, string end)
        {
            if (!source.Contains(start) || !source.Contains(end))
            {
                return "";
            }

            var startIndex = source.IndexOf(start, 0, StringComparison.Ordinal) + start.Length + 1;

            var endIndex = source.IndexOf(end, startIndex, StringComparison.Ordinal);
            return source.Substring(startIndex, endIndex - startIndex);
        }
    }
}
