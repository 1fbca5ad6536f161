/*
 * Abstract base for reading GSDML submodule items from XML. It holds the attributes that all such
 * items share and parses them by name in ReadAttribute. ReadElement handles a RecordDataList
 * child. Both methods return true when they consume the name and false otherwise, so a derived
 * ReadXml can try them first and then fall back to its own cases. ReadXml and GetIoData are left
 * to derived types.
 */
using System;
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Gsdml.MetadataAttributes;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public abstract class AnySubmoduleItemBase : IXmlReadable, IAnySubmoduleItemBase
    {
        /// <summary>
        /// Set only by ReadAttribute. Its Specified twin tells an absent attribute apart from an
        /// explicit false.
        /// </summary>
        [PublicAPI]
        [Optional]
        [SupportedVersion(GSDML.V2_32)]
        public bool IM5_Supported { get; private set; }

        [PublicAPI]
        public bool IM5_SupportedSpecified { get; private set; }

        [NotNull]
        public Range<ushort> FixedInSubslots { get; set; }

        [NotNull]
        public string Id { get; set; }
        public bool IdSpecified { get; set; }

        [NotNull]
        public IRecordDataList RecordDataList { get; set; }
        public uint SubmoduleIdentNumber { get; set; }
        public bool SubmoduleIdentNumberSpecified { get; set; }
        
        [NotNull]
        public string TextId { get; set; }

        /// <summary>
        /// Expects the reader to sit on the attribute named attributeName. String values are
        /// interned so that equal IDs read from many items share one instance. xmlns is accepted
        /// and ignored, so it never reaches a derived fallback.
        /// </summary>
        protected virtual bool ReadAttribute(XmlReader reader, string attributeName)
        {
            switch (attributeName)
            {
                case "xmlns":
                    return true;

                case "IM5_Supported":
                    IM5_Supported = reader.ReadContentAsBoolean();
                    IM5_SupportedSpecified = true;
                    return true;

                case "FixedInSubslots":
                    FixedInSubslots = Range<ushort>.ParseList(string.Intern(reader.ReadContentAsString()));
                    return true;

                case "ID":
                    Id = string.Intern(reader.ReadContentAsString());
                    IdSpecified = true;
                    return true;

                case "SubmoduleIdentNumber":
                    // The text is converted by UintFromHex. The flag set next records that the
                    // attribute was present, since a parsed 0 would look the same as the default.
                    SubmoduleIdentNumber = string.Intern(reader.ReadContentAsString()).UintFromHex();
                    SubmoduleIdentNumberSpecified = true;
                    return true;

                case "TextId":
                    TextId = string.Intern(reader.ReadContentAsString());
                    return true;

                default:
                    return false;
            }
        }

        public abstract void ReadXml(XmlReader reader);

        protected virtual bool ReadElement(XmlReader reader, string elementName)
        {
            // Each RecordDataList element gets a fresh list, so a second such element replaces the
            // first. The reader is handed to that list to consume the element.
            if (elementName.Equals("RecordDataList"))
            {
                RecordDataList = new RecordDataList();
                RecordDataList.ReadXml(reader);
                return true;
            }
            return false;
        }

        public abstract IIoData GetIoData();
    }
}
