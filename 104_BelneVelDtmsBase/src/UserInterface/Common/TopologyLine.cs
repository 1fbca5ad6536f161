/*
 * Keeps a line's route only as text, read and written as XML attributes; GetRoute parses it on
 * demand, so a bad stored route yields null instead of failing the load.
 */
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Base.UserInterface.Common
{
    /// <summary>
    /// A named line of a topology diagram with its route; stored in the bus master's parameters.
    /// </summary>
    public class TopologyLine : ITopologyLine
    {
        public TopologyLine(string name, IList<Point> route)
        {
            this.Name = name;
            this.RouteSerialized = new Route(route).ToString();
        }

        public TopologyLine()
        {
        }

        /// <inheritdoc />
        public string Name { get; private set; }

        /// <inheritdoc />
        public string RouteSerialized { get; private set; }

        /// <inheritdoc />
        public Route GetRoute()
        {
            // A route text that Route.FromString rejects with a format or index error answers null
            // instead of throwing.
            try
            {
                return Route.FromString(this.RouteSerialized);
            }
            catch (System.FormatException)
            {
                return null;
            }
            catch (System.IndexOutOfRangeException)
            {
                return null;
            }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            this.Name = reader.GetAttribute("Name");
            this.RouteSerialized = reader.GetAttribute("Route");
            // IsEmptyElement must be read before ReadStartElement moves the reader; a self-closing
            // element has no end tag, so ReadEndElement runs only for a non-empty one.
            var isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (!isEmpty)
            {
                reader.ReadEndElement();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("Name", this.Name ?? string.Empty);
            writer.WriteAttributeString("Route", this.RouteSerialized ?? string.Empty);
        }
    }
}
