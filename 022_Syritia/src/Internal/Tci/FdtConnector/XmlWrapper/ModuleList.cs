/*
 * Wraps the ordered list of module items for a device. It can be built from an existing list, a
 * single item, a reader on a ModuleList element, or a copy of another list. Parsing hands each
 * ModuleItem child to the ModuleItem reader constructor, and writing emits a ModuleList element
 * holding each item in list order.
 */
namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper {
    using Syritia.Fdt.Container;
    using Syritia.Tci.FdtConnector;
    using Syritia.Tci.FdtConnector.XmlWrapper;
    using System;
    using System.Collections.Generic;
    using System.Resources;
    using System.Xml;

    public class ModuleList : AbstractBaseElement, IModuleList, IAbstractBaseElement, ICloneable {
        private readonly IList<IModuleItem> moduleItems;

        #region Properties

        public IList<IModuleItem> ModulItems { get { return this.moduleItems; } }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// The given list is stored as the same object, not copied, so later changes by the caller
        /// show up here; null or empty input is logged and throws.
        /// </summary>
        public ModuleList(ResourceManager resourceManager, IList<IModuleItem> deviceItems) : base(resourceManager) {
            this.moduleItems = deviceItems;

            if (null == this.moduleItems || 0 == this.moduleItems.Count) {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.SubModulItems", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("moduleItems");
            }
        }
        /// <summary>
        /// Wraps one non-null item in a new single-element list; a null item is logged and throws.
        /// </summary>
        public ModuleList(ResourceManager resourceManager, IModuleItem deviceItem) : base(resourceManager) {
            this.moduleItems = new List<IModuleItem>(1);

            if (null == deviceItem) {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.DeviceItem", System.Diagnostics.TraceEventType.Error);

                throw new ArgumentNullException("deviceItem");
            }

            this.moduleItems.Add(deviceItem);
        }

        public ModuleList(ResourceManager resourceManager, string schemaVersion, XmlReader xmlReader) : base(resourceManager, xmlReader) {
            moduleItems = new List<IModuleItem>(3);

            // Each ModuleItem element in this subtree is parsed with the given schema version, and
            // other elements are skipped. Because ModuleItem reads its own subtree and leaves the
            // reader on its end tag, the loop continues at the next sibling.
            XmlReader subTreeReader = xmlReader.ReadSubtree();

            while (subTreeReader.Read()) {
                if (subTreeReader.NodeType == XmlNodeType.Element
                 && subTreeReader.LocalName == "ModuleItem") {
                    moduleItems.Add(new ModuleItem(this.resourceManager, schemaVersion, subTreeReader));

                }
            }

            subTreeReader.Close();
        }

        public ModuleList(ModuleList moduleList) : base(moduleList) {
            if (null == moduleList) {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.ModuleList", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("moduleList");
            }

            IList<IModuleItem> sourceModuleItemList = moduleList.ModulItems;
            moduleItems = new List<IModuleItem>(sourceModuleItemList.Count);

            // Each item is replaced by its own Clone result, keeping the source order.
            foreach (IModuleItem moduleItem in sourceModuleItemList) {
                moduleItems.Add(moduleItem.Clone() as IModuleItem);
            }
        }
        #endregion Constructors

        #region Methods

        public override object Clone() {
            return new ModuleList(this);
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter) {
            if (null == xmlWriter) {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("ModuleList");
            // Items are written in list order inside a single ModuleList element.
            foreach (IModuleItem moduleItem in moduleItems) {
                moduleItem.WriteInstanceToXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();
        }
        #endregion Methods
    }
}
