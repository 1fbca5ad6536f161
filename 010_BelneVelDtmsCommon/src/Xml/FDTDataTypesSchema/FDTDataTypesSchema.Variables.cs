using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Globalization;
using BelneVel.CoreUtil.Hashing;

namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema
{
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [SerializableAttribute()]
    public class EnumeratorEntry: IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<EnumeratorEntry>
    {
        
        public string nodeId { get; set; }
        
        public bool Equals(EnumeratorEntry other)
        {
            if (other is null)
            {
                return false;
            }
        
            if (ReferenceEquals(this, other))
            {
                return true;
            }
        
            if ( this.index != other.index ) return false;
            if ( string.Equals(this.name, other.name) == false ) return false;
            if ( string.Equals(this.descriptor, other.descriptor) == false ) return false;
            return true;
        }
        
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
        
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
        
            if (obj.GetType() != typeof(EnumeratorEntry))
            {
                return false;
            }
        
            return Equals((EnumeratorEntry) obj);
        }
        
        public override int GetHashCode()
        {
            return (int)HashCodeBuilder.With(HashCodeBuilder.With(HashCodeBuilder.With(HashCode.Init, this.index), this.name), this.descriptor);
        }
        
        public static bool operator ==(EnumeratorEntry left, EnumeratorEntry right)
        {
            return Equals(left, right);
        }
        
        public static bool operator !=(EnumeratorEntry left, EnumeratorEntry right)
        {
            return !Equals(left, right);
        }

        public uint index { get; set; }

        public string name { get; set; }

        public string descriptor { get; set; }

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool Span_index = false;
        
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
        
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        break;
                    case "index":
                        this.index = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        Span_index = true;
                        break;
                    case "name":
                        this.name = string.Intern(reader.Value);
                        break;
                    case "descriptor":
                        this.descriptor = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != @"xmlns") SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
        
            SerializerHelper.ExpectAttribute(Span_index == false, "index");
            SerializerHelper.ExpectAttribute(this.name == null, "name");
        
        
            if (!empty)
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement) break;

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        SerializerHelper.UnexpectedElement(reader);
                        break;
                    case XmlNodeType.Comment:
                        break;
                    case XmlNodeType.Whitespace:
                        break;
                    default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(@"EnumeratorEntry", @"x-schema:FDTDataTypesSchema.xml");
        
            if ( this.nodeId != null ) writer.WriteAttributeString(@"nodeId", null, this.nodeId);
            writer.WriteAttributeString(@"index", null, this.index.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString(@"name", null, this.name);
            if ( this.descriptor != null ) writer.WriteAttributeString(@"descriptor", null, this.descriptor);
        
            writer.WriteEndElement();
        }


        #endregion
    }

    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [SerializableAttribute()]
    public class Variable: IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<Variable>
    {
        
        public string nodeId { get; set; }
        
        public bool Equals(Variable other)
        {
            if (other is null)
            {
                return false;
            }
        
            if (ReferenceEquals(this, other))
            {
                return true;
            }
        
            if ( object.Equals(this.EnumeratorEntry, other.EnumeratorEntry) == false ) return false;
            return true;
        }
        
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
        
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
        
            if (obj.GetType() != typeof(Variable))
            {
                return false;
            }
        
            return Equals((Variable) obj);
        }
        
        public override int GetHashCode()
        {
            return this.EnumeratorEntry != null ? this.EnumeratorEntry.GetHashCode() : 0;
        }
        
        public static bool operator ==(Variable left, Variable right)
        {
            return Equals(left, right);
        }
        
        public static bool operator !=(Variable left, Variable right)
        {
            return !Equals(left, right);
        }

        public EnumeratorEntry EnumeratorEntry { get; set; }

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Variable", "x-schema:FDTDataTypesSchema.xml");
            bool empty = reader.IsEmptyElement;
        
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
        
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != @"xmlns") SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
        
        
        
            if (!empty)
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement) break;

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case "EnumeratorEntry":
                                this.EnumeratorEntry = new EnumeratorEntry();
                                ((IXmlSerializable) this.EnumeratorEntry).ReadXml(reader);
                                break;
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.Comment:
                        break;
                    case XmlNodeType.Whitespace:
                        break;
                    default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                }
            }
            SerializerHelper.ExpectElement(this.EnumeratorEntry == null, "EnumeratorEntry");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(@"Variable", @"x-schema:FDTDataTypesSchema.xml");
        
            if ( this.nodeId != null ) writer.WriteAttributeString(@"nodeId", null, this.nodeId);
            if ( this.EnumeratorEntry != null ) ((IXmlWritable) this.EnumeratorEntry).WriteXml(writer);
        
            writer.WriteEndElement();
        }


        #endregion
    }

    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [SerializableAttribute()]
    public class EnumeratorEntries: IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<EnumeratorEntries>
    {
        
        public string nodeId { get; set; }
        
        public bool Equals(EnumeratorEntries other)
        {
            if (other is null)
            {
                return false;
            }
        
            if (ReferenceEquals(this, other))
            {
                return true;
            }
        
            if ( BelneVel.CoreUtil.ExtensionMethods.EnumerableExtensions.EnumerableEqual(this.EnumeratorEntry, other.EnumeratorEntry) == false ) return false;
            return true;
        }
        
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
        
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
        
            if (obj.GetType() != typeof(EnumeratorEntries))
            {
                return false;
            }
        
            return Equals((EnumeratorEntries) obj);
        }
        
        public override int GetHashCode()
        {
            return (int)HashCodeBuilder.WithMany(HashCode.Init, this.EnumeratorEntry);
        }
        
        public static bool operator ==(EnumeratorEntries left, EnumeratorEntries right)
        {
            return Equals(left, right);
        }
        
        public static bool operator !=(EnumeratorEntries left, EnumeratorEntries right)
        {
            return !Equals(left, right);
        }

        public EnumeratorEntry[] EnumeratorEntry { get; set; }

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "EnumeratorEntries", "x-schema:FDTDataTypesSchema.xml");
            bool empty = reader.IsEmptyElement;
        
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
        
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != @"xmlns") SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
        
            System.Collections.Generic.List<EnumeratorEntry> Span_EnumeratorEntry = new System.Collections.Generic.List<EnumeratorEntry>();
        
            if (!empty)
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement) break;

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case "EnumeratorEntry":
                                SerializerHelper.ReadNew<EnumeratorEntry>(Span_EnumeratorEntry, reader);
                                break;
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.Comment:
                        break;
                    case XmlNodeType.Whitespace:
                        break;
                    default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                }
            }
            this.EnumeratorEntry = Span_EnumeratorEntry.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(@"EnumeratorEntries", @"x-schema:FDTDataTypesSchema.xml");
        
            if ( this.nodeId != null ) writer.WriteAttributeString(@"nodeId", null, this.nodeId);
            SerializerHelper.WriteXml(this.EnumeratorEntry, writer, null, null);
        
            writer.WriteEndElement();
        }


        #endregion
    }

    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [SerializableAttribute()]
    public class BitEnumeratorEntries: IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<BitEnumeratorEntries>
    {
        
        public string nodeId { get; set; }
        
        public bool Equals(BitEnumeratorEntries other)
        {
            if (other is null)
            {
                return false;
            }
        
            if (ReferenceEquals(this, other))
            {
                return true;
            }
        
            if ( BelneVel.CoreUtil.ExtensionMethods.EnumerableExtensions.EnumerableEqual(this.EnumeratorEntry, other.EnumeratorEntry) == false ) return false;
            return true;
        }
        
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
        
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
        
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
        
            return Equals((BitEnumeratorEntries) obj);
        }
        
        public override int GetHashCode()
        {
            return (int)HashCodeBuilder.WithMany(HashCode.Init, this.EnumeratorEntry);
        }
        
        public static bool operator ==(BitEnumeratorEntries left, BitEnumeratorEntries right)
        {
            return Equals(left, right);
        }
        
        public static bool operator !=(BitEnumeratorEntries left, BitEnumeratorEntries right)
        {
            return !Equals(left, right);
        }

        public EnumeratorEntry[] EnumeratorEntry { get; set; }

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "BitEnumeratorEntries", "x-schema:FDTDataTypesSchema.xml");
            bool empty = reader.IsEmptyElement;
        
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
        
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != @"xmlns") SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
        
            System.Collections.Generic.List<EnumeratorEntry> Span_EnumeratorEntry = new System.Collections.Generic.List<EnumeratorEntry>();
        
            if (!empty)
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement) break;

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case "EnumeratorEntry":
                                SerializerHelper.ReadNew<EnumeratorEntry>(Span_EnumeratorEntry, reader);
                                break;
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.Comment:
                        break;
                    case XmlNodeType.Whitespace:
                        break;
                    default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                }
            }
            this.EnumeratorEntry = Span_EnumeratorEntry.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(@"BitEnumeratorEntries", @"x-schema:FDTDataTypesSchema.xml");
        
            if ( this.nodeId != null ) writer.WriteAttributeString(@"nodeId", null, this.nodeId);
            SerializerHelper.WriteXml(this.EnumeratorEntry, writer, null, null);
        
            writer.WriteEndElement();
        }


        #endregion
    }

    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [SerializableAttribute()]
    public class EnumeratorVariable: IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<EnumeratorVariable>
    {
        
        public string nodeId { get; set; }
        
        public bool Equals(EnumeratorVariable other)
        {
            if (other is null)
            {
                return false;
            }
        
            if (ReferenceEquals(this, other))
            {
                return true;
            }
        
            if ( object.Equals(this.Variable, other.Variable) == false ) return false;
            if ( object.Equals(this.EnumeratorEntries, other.EnumeratorEntries) == false ) return false;
            return true;
        }
        
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
        
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
        
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
        
            return Equals((EnumeratorVariable) obj);
        }
        
        public override int GetHashCode()
        {
            return (int)HashCodeBuilder.With(HashCodeBuilder.With(HashCode.Init, this.Variable), this.EnumeratorEntries);
        }
        
        public static bool operator ==(EnumeratorVariable left, EnumeratorVariable right)
        {
            return Equals(left, right);
        }
        
        public static bool operator !=(EnumeratorVariable left, EnumeratorVariable right)
        {
            return !Equals(left, right);
        }

        public Variable Variable { get; set; }

        public EnumeratorEntries EnumeratorEntries { get; set; }

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "EnumeratorVariable", "x-schema:FDTDataTypesSchema.xml");
            bool empty = reader.IsEmptyElement;
        
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
        
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != @"xmlns") SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
        
        
        
            if (!empty)
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement) break;

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case "Variable":
                                this.Variable = new Variable();
                                ((IXmlSerializable) this.Variable).ReadXml(reader);
                                break;
                            case "EnumeratorEntries":
                                this.EnumeratorEntries = new EnumeratorEntries();
                                ((IXmlSerializable) this.EnumeratorEntries).ReadXml(reader);
                                break;
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.Comment:
                        break;
                    case XmlNodeType.Whitespace:
                        break;
                    default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                }
            }
            SerializerHelper.ExpectElement(this.Variable == null, "Variable");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(@"EnumeratorVariable", @"x-schema:FDTDataTypesSchema.xml");
        
            if ( this.nodeId != null ) writer.WriteAttributeString(@"nodeId", null, this.nodeId);
            if ( this.Variable != null ) ((IXmlWritable) this.Variable).WriteXml(writer);
            if ( this.EnumeratorEntries != null ) ((IXmlWritable) this.EnumeratorEntries).WriteXml(writer);
        
            writer.WriteEndElement();
        }


        #endregion
    }

    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [SerializableAttribute()]
    public class BitVariable: IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<BitVariable>
    {
        
        public string nodeId { get; set; }
        
        public bool Equals(BitVariable other)
        {
            if (other is null)
            {
                return false;
            }
        
            if (ReferenceEquals(this, other))
            {
                return true;
            }
        
            if ( BelneVel.CoreUtil.ExtensionMethods.EnumerableExtensions.EnumerableEqual(this.EnumeratorEntry, other.EnumeratorEntry) == false ) return false;
            return true;
        }
        
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
        
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
        
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
        
            return Equals((BitVariable) obj);
        }
        
        public override int GetHashCode()
        {
            return (int)HashCodeBuilder.WithMany(HashCode.Init, this.EnumeratorEntry);
        }
        
        public static bool operator ==(BitVariable left, BitVariable right)
        {
            return Equals(left, right);
        }
        
        public static bool operator !=(BitVariable left, BitVariable right)
        {
            return !Equals(left, right);
        }

        public EnumeratorEntry[] EnumeratorEntry { get; set; }

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "BitVariable", "x-schema:FDTDataTypesSchema.xml");
            bool empty = reader.IsEmptyElement;
        
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
        
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != @"xmlns") SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
        
            System.Collections.Generic.List<EnumeratorEntry> Span_EnumeratorEntry = new System.Collections.Generic.List<EnumeratorEntry>();
        
            if (!empty)
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement) break;

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case "EnumeratorEntry":
                                SerializerHelper.ReadNew<EnumeratorEntry>(Span_EnumeratorEntry, reader);
                                break;
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.Comment:
                        break;
                    case XmlNodeType.Whitespace:
                        break;
                    default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                }
            }
            this.EnumeratorEntry = Span_EnumeratorEntry.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(@"BitVariable", @"x-schema:FDTDataTypesSchema.xml");
        
            if ( this.nodeId != null ) writer.WriteAttributeString(@"nodeId", null, this.nodeId);
            SerializerHelper.WriteXml(this.EnumeratorEntry, writer, null, null);
        
            writer.WriteEndElement();
        }


        #endregion
    }

    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [SerializableAttribute()]
    public class BitEnumeratorVariable: IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<BitEnumeratorVariable>
    {
        
        public bool Equals(BitEnumeratorVariable other)
        {
            if (other is null)
            {
                return false;
            }
        
            if (ReferenceEquals(this, other))
            {
                return true;
            }
        
            if ( object.Equals(this.BitVariable, other.BitVariable) == false ) return false;
            if ( object.Equals(this.BitEnumeratorEntries, other.BitEnumeratorEntries) == false ) return false;
            return true;
        }
        
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
        
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
        
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
        
            return Equals((BitEnumeratorVariable) obj);
        }
        
        public override int GetHashCode()
        {
            return (int)HashCodeBuilder.With(HashCodeBuilder.With(HashCode.Init, this.BitVariable), this.BitEnumeratorEntries);
        }
        
        public static bool operator ==(BitEnumeratorVariable left, BitEnumeratorVariable right)
        {
            return Equals(left, right);
        }
        
        public static bool operator !=(BitEnumeratorVariable left, BitEnumeratorVariable right)
        {
            return !Equals(left, right);
        }
        
        public string nodeId { get; set; }

        public BitVariable BitVariable { get; set; }

        public BitEnumeratorEntries BitEnumeratorEntries { get; set; }

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "BitEnumeratorVariable", "x-schema:FDTDataTypesSchema.xml");
            bool empty = reader.IsEmptyElement;
        
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
        
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != @"xmlns") SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
        
        
        
            if (!empty)
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement) break;

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case "BitVariable":
                                this.BitVariable = new BitVariable();
                                ((IXmlSerializable) this.BitVariable).ReadXml(reader);
                                break;
                            case "BitEnumeratorEntries":
                                this.BitEnumeratorEntries = new BitEnumeratorEntries();
                                ((IXmlSerializable) this.BitEnumeratorEntries).ReadXml(reader);
                                break;
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.Comment:
                        break;
                    case XmlNodeType.Whitespace:
                        break;
                    default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                }
            }
            SerializerHelper.ExpectElement(this.BitVariable == null, "BitVariable");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(@"BitEnumeratorVariable", @"x-schema:FDTDataTypesSchema.xml");
        
            if ( this.nodeId != null ) writer.WriteAttributeString(@"nodeId", null, this.nodeId);
            if ( this.BitVariable != null ) ((IXmlWritable) this.BitVariable).WriteXml(writer);
            if ( this.BitEnumeratorEntries != null ) ((IXmlWritable) this.BitEnumeratorEntries).WriteXml(writer);
        
            writer.WriteEndElement();
        }


        #endregion
    }
}
