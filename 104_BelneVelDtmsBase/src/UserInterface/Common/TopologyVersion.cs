using System.Globalization;
using System.Xml;
using System.Xml.Schema;

namespace BelneVel.Dtms.Base.UserInterface.Common
{
    /// <summary>
    /// The version of a stored topology view; written before the view's configuration so that a
    /// reader can tell which form the lines and positions were saved in.
    /// </summary>
    public class TopologyVersion : ITopologyVersion
    {
        /// <summary>
        /// The version of files written before versions were stored.
        /// </summary>
        public const int FirstVersion = 1;

        public TopologyVersion(int version)
        {
            this.Version = version;
        }

        public TopologyVersion()
            : this(FirstVersion)
        {
        }

        /// <inheritdoc />
        public int Version { get; private set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            int version;
            this.Version = int.TryParse(reader.GetAttribute("Version"), NumberStyles.Integer, CultureInfo.InvariantCulture, out version)
                ? version
                : FirstVersion;
            var isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (!isEmpty)
            {
                reader.ReadEndElement();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("Version", this.Version.ToString(CultureInfo.InvariantCulture));
        }
    }
}
