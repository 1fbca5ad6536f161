/*
 * Represents one module within a device: a named, optionally selected item with a parameter list,
 * an optional submodule list and, under schema version 1.1, a required module reference. It is
 * built from values, from a reader positioned on a ModuleItem element, or as a copy of another
 * item. WriteInstanceToXml writes it back as a ModuleItem element.
 */
namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper {
    using Syritia.Fdt.Container;
    using Syritia.Tci.FdtConnector;
    using Syritia.Tci.FdtConnector.XmlWrapper;
    using System;
    using System.Resources;
    using System.Xml;

    public class ModuleItem : AbstractDeviceItem, IModuleItem, IAbstractDeviceItem, IAbstractBaseElement, ICloneable, IAbstractItem {
        private const NodeType nodeType = NodeType.ModuleItem;
        private ISubModuleList subModuleList;
        /// <summary>
        /// SystemTag is held and copied but never read from or written to XML.
        /// </summary>
        private string systemTag;
        private string moduleReference;

        #region Properties

        public ISubModuleList SubModuleList {
            get { return subModuleList; }
            set { subModuleList = value; }
        }

        public string SystemTag {
            get { return systemTag; }
            set { systemTag = value; }
        }
        public override NodeType NodeType { get { return NodeType.ModuleItem; } }
        public string ModuleReference {
            get { return moduleReference; }
            set { moduleReference = value; }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Only schema version 1.1 stores and checks the module reference. For any other version
        /// the argument is ignored, the field stays null and no ModuleReference attribute is
        /// written later. Under 1.1, a null or empty reference is logged and throws.
        /// </summary>
        public ModuleItem(ResourceManager resourceManager, string schemaVersion, IParameterList parameterList, string name, bool isSelected, string moduleReference, ISubModuleList subModuleList) : base(resourceManager, parameterList, name, isSelected) {
            this.subModuleList = subModuleList;
            if ("1.1" == schemaVersion) {
                this.moduleReference = moduleReference;
                if (this.moduleReference == null || this.moduleReference.Length < 1) {
                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.ModuleReference", System.Diagnostics.TraceEventType.Error);
                    throw new ArgumentNullException("moduleReference");
                }
            }
        }

        /// <summary>
        /// Builds a module from its name alone, leaving the submodule list null; the reference
        /// follows the same version 1.1 rule as above.
        /// </summary>
        public ModuleItem(ResourceManager resourceManager, string schemaVersion, string name, string moduleReference) : base(resourceManager, null, name) {
            if ("1.1" == schemaVersion) {
                this.moduleReference = moduleReference;
                if (this.moduleReference == null || this.moduleReference.Length < 1) {
                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.ModuleReference", System.Diagnostics.TraceEventType.Error);
                    throw new ArgumentNullException("moduleReference");
                }
            }
        }

        public ModuleItem(ResourceManager resourceManager, string schemaVersion, XmlReader xmlReader) : base(resourceManager, xmlReader) {
            if (schemaVersion == "1.1") {
                // The attribute is read while the reader is still on the element's start tag;
                // under 1.1 a missing or empty value throws, with no log entry here.
                moduleReference = xmlReader.GetAttribute("ModuleReference");
                if (moduleReference == null || moduleReference.Length < 1) {
                    throw new ArgumentNullException("moduleReference");
                }
            }

            // The subtree reader confines the loop to this element's descendants. Once it is
            // closed, the outer reader sits on this element's end tag, so a caller such as
            // ModuleList resumes at the next sibling.
            XmlReader subTreeReader = xmlReader.ReadSubtree();

            while (subTreeReader.Read()) {
                if (xmlReader.NodeType == XmlNodeType.Element) {
                    // ParameterList and SubmoduleList children are parsed into their wrappers, and
                    // other children are skipped.
                    switch (xmlReader.LocalName) {
                        case @"ParameterList":
                            this.ParameterList = new ParameterList(this.resourceManager, xmlReader);
                            continue;
                        case @"SubmoduleList":
                            subModuleList = new SubModuleList(this.resourceManager, schemaVersion, xmlReader);
                            continue;
                        default:
                            continue;
                    }
                }
            }

            subTreeReader.Close();
        }

        /// <summary>
        /// The module reference and system tag are copied here; the sub-module list is cloned.
        /// </summary>
        public ModuleItem(ModuleItem moduleItem) : base(moduleItem) {
            moduleReference = moduleItem.moduleReference;
            systemTag = moduleItem.systemTag;
            // Without a source submodule list the copy keeps null, which WriteInstanceToXml then
            // leaves out.
            if (null != moduleItem.SubModuleList)
                subModuleList = moduleItem.SubModuleList.Clone() as ISubModuleList;
        }

        #endregion Constructors

        #region Methods

        public override object Clone() {
            return new ModuleItem(this);
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter) {
            if (null == xmlWriter) {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("ModuleItem");
            xmlWriter.WriteAttributeString("Name", this.Name);
            // IsSelected is written only when true, so a false value is expressed by leaving the
            // attribute out. The reference appears only when set, which happens under schema 1.1.
            if (true == this.IsSelected) { xmlWriter.WriteAttributeString("IsSelected", this.IsSelected.ToString()); }
            if (null != moduleReference) { xmlWriter.WriteAttributeString("ModuleReference", this.ModuleReference); }

            // The parameter list is written without a null check and must be present; the
            // submodule list is optional.
            this.ParameterList.WriteInstanceToXml(xmlWriter);
            if (null != subModuleList) { subModuleList.WriteInstanceToXml(xmlWriter); }

            xmlWriter.WriteEndElement();
        }
        #endregion Methods
    }
}
