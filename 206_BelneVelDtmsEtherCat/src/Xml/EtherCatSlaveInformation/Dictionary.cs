using System;
using System.Xml;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    /// <summary>
    /// Object of this class represent the Dictionary - structure element, and is used as Dictionary element in EtherCat ENI
    /// (definition paragraph 5.4.2)
    /// </summary>
    internal class Dictionary : IXmlReadable, IXmlWritable
    {
        /// <summary>
        /// Gets or sets UnitTypes element. Stores collection of UnitTypeDescription objects read from ENI.
        /// </summary>
        public UnitTypeDescription[] UnitTypes { get; set; }

        /// <summary>
        /// Gets or sets DataTypes element. Stores collection of DataTypeDescription objects read from ENI.
        /// </summary>
        public DataTypeDescription[] DataTypes { get; set; }

        /// <summary>
        /// Gets or sets Objects element. Stores collection of Object objects read from ENI.
        /// </summary>
        public Object[] Objects { get; set; }

        #region constructors

		/// <summary>
		/// Parameterless constructor used by SerializerHelper.Read to create the instance before
		/// ReadXml fills it.
		/// </summary>
		public Dictionary() { }

        #endregion constructors

        #region Methods: IXmlReadable Implementation

        /// <summary>
        /// Read  EtherCat slave project object Dictionary element state data form specified Xml string. 
        /// The data from the Xml file are directly stored (through accessors) in the properties of Dictionary object. 
        /// </summary>
        /// <param name="reader">instance of Xml Tree Reader with  position initialized on start element node to start read content.</param>
        public void ReadXml(XmlReader reader)
        {
            // Read before the attribute loop moves the reader off the element node.
            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                if (reader.Name != "xmlns" && reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
            }

            // The three collections stay null when their wrapper element is absent, unlike the
            // child lists in other classes, which become empty arrays.
            this.UnitTypes = null;
            this.DataTypes = null;
            this.Objects = null;

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nt = reader.NodeType;
                    if (nt == XmlNodeType.EndElement)
                        break;

                    switch( nt ) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "DataTypes":
                                    // Each collection is read from a wrapper element holding
                                    // repeated children: DataTypes holds DataType, Objects holds
                                    // Object, and UnitTypes holds UnitType.
                                    this.DataTypes = SerializerHelper.ReadArray < DataTypeDescription >(reader, "DataType", string.Empty );
                                    break;
                                case "Objects":
                                    // Object here refers to the dictionary object type used in
                                    // this namespace, not System.Object.
                                    this.Objects = SerializerHelper.ReadArray<Object>(reader, "Object", string.Empty);
                                    break;
                                case "UnitTypes":
                                    this.UnitTypes = SerializerHelper.ReadArray< UnitTypeDescription >(reader, "UnitType", string.Empty );
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }   //switch element 
                            break;

                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }   // switch (node type)
                }   // while ( reader.Read() )
            }   //  if (!isEmptyElement)
        }   //ReadXml

        /// <summary>
        /// Write EtherCat slave project object Dictionary element state data to specified XmlWriter.
        /// </summary>
        /// <param name="writer">xml writer to write the content to</param>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Dictionary");

            // Wrappers are written in the order UnitTypes, DataTypes, Objects. A null array is
            // passed on, and how it is handled is left to WriteArray.
            SerializerHelper.WriteArray(writer, "UnitTypes", UnitTypes );
            SerializerHelper.WriteArray(writer, "DataTypes", DataTypes );
            SerializerHelper.WriteArray(writer, "Objects", Objects );
            writer.WriteEndElement();
        }   //WriteXml

        #endregion Methods: IXmlReadable Implementation
    }
}
