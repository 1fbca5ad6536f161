/*
 * Holds the General section of the TPF document: nine string settings, each stored as one
 * attribute of a General element in the TCI namespace with no child content. ReadXml copies each
 * known attribute into its property, leaves properties for absent attributes unchanged and reports
 * unknown ones. WriteXml writes all nine in a fixed order. The attribute names in the two methods
 * are matched by hand, so adding a setting means adding a property, a case in ReadXml and a call
 * in WriteXml.
 */
using System.Xml;

namespace BelneVel.Dtms.Common.Tci.Tpf
{
    public class General : IXmlReadable, IXmlWritable
    {
        public string CurrentLanguage { get; set; }
        public string SelectedEntryPoint { get; set; }
        public string BusCategory { get; set; }
        public string CommServerProgID { get; set; }
        public string ProjectRelatedPath { get; set; }
        public string PlcID { get; set; }
        public string PlcName { get; set; }
        public string SchemaPath { get; set; }
        public string DisplayNameES { get; set; }

        #region IXmlReadable Members

        /// <summary>
        /// Expects the reader on the General start tag, which is where TpfRoot's loop hands it over
        /// after matching the local name.
        /// </summary>
        public void ReadXml( XmlReader reader )
        {
            SerializerHelper.Expect( reader, XmlNodeType.Element, "General", TpfRoot.TciNamespace );
            var isEmptyElement = reader.IsEmptyElement;

            for( var i = reader.AttributeCount - 1; i >= 0; i-- )
            {
                reader.MoveToAttribute( i );

                // Names are compared with their prefix, so an attribute such as x:PlcID is
                // reported as unexpected rather than stored.
                switch( string.Intern( reader.Name ) )
                {
                    case "xmlns":
                        // Don't want them.
                        break;

                    case "CurrentLanguage":
                        CurrentLanguage = reader.Value.Intern();
                        break;

                    case "SelectedEntryPoint":
                        SelectedEntryPoint = reader.Value.Intern();
                        break;

                    case "BusCategory":
                        BusCategory = reader.Value.Intern();
                        break;

                    // The XML name has a hyphen that the property name drops; WriteXml uses the
                    // same hyphenated name.
                    case "CommServer-ProgID":
                        CommServerProgID = reader.Value.Intern();
                        break;

                    case "ProjectRelatedPath":
                        ProjectRelatedPath = reader.Value.Intern();
                        break;

                    case "PlcID":
                        PlcID = reader.Value.Intern();
                        break;

                    case "PlcName":
                        PlcName = reader.Value.Intern();
                        break;

                    case "SchemaPath":
                        SchemaPath = reader.Value.Intern();
                        break;

                    case "DisplayNameES":
                        DisplayNameES = reader.Value.Intern()   ;
                        break;

                    default:
                        if( reader.Prefix != "xmlns" )
                            SerializerHelper.UnexpectedAttribute( reader );
                        break;
                }
            }

            if( !isEmptyElement )
            {
                while( reader.Read() )
                {
                    switch( reader.NodeType )
                    {
                        // The first end tag returns control to TpfRoot, whose loop reads on from
                        // this position.
                        case XmlNodeType.EndElement:
                            goto done;

                        case XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement( reader );
                            break;

                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;

                        default:
                            SerializerHelper.UnexpectedNodeType( reader );
                            break;
                    }
                }
            }
            done:;
        }
        #endregion

        #region IXmlWritable Members

        public void WriteXml( XmlWriter writer )
        {
            writer.WriteStartElement( "General", TpfRoot.TciNamespace );

            // Write order has no effect on reading, since ReadXml matches attributes by name.
            SerializerHelper.WriteAttribute( writer, "CurrentLanguage", CurrentLanguage );
            SerializerHelper.WriteAttribute( writer, "SelectedEntryPoint", SelectedEntryPoint );
            SerializerHelper.WriteAttribute( writer, "BusCategory", BusCategory );
            // Must stay spelled like the ReadXml case, hyphen included, or CommServerProgID is
            // lost on a round trip.
            SerializerHelper.WriteAttribute( writer, "CommServer-ProgID", CommServerProgID );
            SerializerHelper.WriteAttribute( writer, "ProjectRelatedPath", ProjectRelatedPath );
            SerializerHelper.WriteAttribute( writer, "PlcID", PlcID );
            SerializerHelper.WriteAttribute( writer, "PlcName", PlcName );
            SerializerHelper.WriteAttribute( writer, "SchemaPath", SchemaPath );
            SerializerHelper.WriteAttribute( writer, "DisplayNameES", DisplayNameES );

            writer.WriteEndElement();
        }

        #endregion

    }
}
