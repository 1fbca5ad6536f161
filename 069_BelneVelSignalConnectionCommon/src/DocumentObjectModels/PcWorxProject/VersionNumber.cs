/*
 * Holds four unsigned parts and exposes them as dotted text for XML element content.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public class VersionNumber
    {
        private uint major;
        private uint minor;
        private uint release;
        private uint build;

        [XmlText]
        public string Value
        {
            [DebuggerStepThrough]
            get
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", this.major, this.minor, this.release, this.build);
            }

            [DebuggerStepThrough]
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value");
                }

                // Four parts are expected. Fewer parts cause an IndexOutOfRangeException, and
                // extra parts are ignored, so "2.5.1.7.9" reads as 2.5.1.7.
                string[] versionInfo = value.Split('.');

                // Parts are parsed one at a time, so a FormatException on a later part leaves the
                // earlier fields already overwritten.
                this.major = uint.Parse(versionInfo[0], CultureInfo.InvariantCulture);
                this.minor = uint.Parse(versionInfo[1], CultureInfo.InvariantCulture);
                this.release = uint.Parse(versionInfo[2], CultureInfo.InvariantCulture);
                this.build = uint.Parse(versionInfo[3], CultureInfo.InvariantCulture);
            }
        }
    }
}
