/*
 * Reads the Configuration element of an XML settings file into a set of flags, a config file name,
 * target product versions and separate cycles. ReadXml first gives both lists a new empty
 * instance. It then reads every attribute through ReadAttributes and, unless the element is
 * self-closing, walks the children in ReadElement, which appends Products and SeparateCycle
 * entries. A flag property is written only when its attribute is present. So calling ReadXml twice
 * on one instance keeps flags from the first element that the second omits, while the lists start
 * empty each time.
 */
using System.Xml;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Base.Configuration;
using System.Collections.Generic;

namespace BelneVel.Dtms.EtherCat.Configuration
{
    /// <summary>
    /// This object represents the data of the "Configuration" section of the
    /// EtherCAT-DTM-DLL.
    /// </summary>
    class Configuration : IXmlReadable
    {
        public string ConfigFile
        {
            get; set;
        }

        public bool AlphabeticEniOrder { get; set; }

        public bool CompatibleToEniSpecV100 { get; set; }

        public bool ProblemWithMdpModule { get; set; }
        
        public bool FixedHotPlugPort { get; set; }

        /// <summary>
        /// Specifies, if ECAT lrw command shall not be used
        /// </summary>
        public bool DisableLrw { get; set; }

        /// <summary>
        /// Filled from Products children; after ReadXml it is an empty list, not null, when there
        /// are none.
        /// </summary>
        public List<Product> TargetVersions { get; set; }

        /// <summary>
        /// One entry per SeparateCycle child, in document order; empty, not null, when there are
        /// none.
        /// </summary>
        public List<SeparateCycle> SeparateCycles { get; set; }

        public bool DisableEoe { get; set; }
        public bool DisableSoe { get; set; }

        #region IXmlReadable-Implementierung
        
        public void ReadXml(XmlReader reader)
        {
            reader.Expect(XmlNodeType.Element, "Configuration");
            this.TargetVersions = new List<Product>();
            this.SeparateCycles = new List<SeparateCycle>();
            // Captured before ReadAttributes because, once the reader moves to an attribute node,
            // IsEmptyElement reports false. A self-closing element would then be sent into
            // ReadElement, which would read on into the nodes that follow it.
            bool isEmptyElement = reader.IsEmptyElement;

            ReadAttributes(reader);

            if (!isEmptyElement)
            {
                this.ReadElement(reader);
            }
        }

        private void ReadAttributes(XmlReader reader)
        {
            // Walks attributes from last to first. The order has no effect, since each case sets
            // its own property and well-formed XML cannot repeat an attribute name.
            for (int i = reader.AttributeCount - 1; i >= 0; --i)
            {
                reader.MoveToAttribute(i);

                switch (reader.Name)
                {
                    // A plain default namespace declaration is skipped here; prefixed declarations
                    // such as xmlns:x fall through to the default case and are skipped there.
                    case "xmlns":
                        break;

                    case "configFile":
                        this.ConfigFile = reader.ReadContentAsString();
                        break;

                    case "fixedHotPlugPort":
                        // ReadContentAsBoolean follows xsd:boolean, so "1" and "true" both give
                        // true, and text other than true, false, 1 or 0 throws.
                        this.FixedHotPlugPort = reader.ReadContentAsBoolean();
                        break;

                    case "alphabeticEniOrder":
                        this.AlphabeticEniOrder = reader.ReadContentAsBoolean();
                        break;
                   
                    case "disableLrw":
                        this.DisableLrw = reader.ReadContentAsBoolean();
                        break;

                    case "compatibleToEniSpecV100":
                        this.CompatibleToEniSpecV100 = reader.ReadContentAsBoolean();
                        break;

                    case "problemWithMDPModule":
                        this.ProblemWithMdpModule = reader.ReadContentAsBoolean();
                        break;
                    
                    case "disableEoe":
                        this.DisableEoe = reader.ReadContentAsBoolean();
                        break;

                    case "disableSoe":
                        this.DisableSoe = reader.ReadContentAsBoolean();
                        break;

                    default:
                        // Any other attribute outside the xmlns prefix is passed to
                        // UnexpectedAttribute.
                        if (reader.Prefix != "xmlns")
                        {
                            reader.UnexpectedAttribute();
                        }
                        break;
                }
            }
        }

        private void ReadElement(XmlReader reader)
        {
            // The reader starts on the last attribute node, and the first Read moves to the first
            // child. The loop returns at the first EndElement it meets, so every nested reader
            // must consume its own subtree; otherwise the nested end tag would end this loop
            // early.
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case "Products":
                                {
                                    // Several Products elements add up in TargetVersions rather
                                    // than replacing one another.
                                    var products = reader.ReadArray<Product>("Product");
                                    this.TargetVersions.AddRange(products);
                                }
                                break;
                            case "SeparateCycle":
                                {
                                    var separateCycle = new SeparateCycle();
                                    separateCycle.ReadXml(reader);
                                    this.SeparateCycles.Add(separateCycle);
                                }
                                break;
                            default:
                                reader.UnexpectedElement();
                                break;
                        }
                        break;

                    case XmlNodeType.Whitespace:
                    case XmlNodeType.Comment:
                        break;

                    case XmlNodeType.EndElement:
                        return;

                    default:
                        // Text, CDATA and every other node kind go to UnexpectedNodeType; only
                        // whitespace and comments between children are ignored.
                        reader.UnexpectedNodeType();
                        break;
                }
            }
        }
        #endregion
    }
}
