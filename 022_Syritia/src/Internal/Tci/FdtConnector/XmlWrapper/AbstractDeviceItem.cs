/*
 * Holds the state that devices, modules and submodules share in the TCI XML model: name, selection
 * flag, parameter list and parent link, plus the DTM proxies that can serve the item and the one
 * chosen from them. Derived types build it in one of three ways: from values, from an XmlReader
 * standing on their element, or by copying another item for Clone. ConfigurationStatus is computed
 * on every read from the chosen proxy, the required flag and the usable list, so changing those
 * properties changes the status at once.
 */
namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper
{
    using System;
    using System.Collections.Generic;
    using System.Resources;
    using System.Xml;
    using Syritia.Fdt.Container;
    using Syritia.Tci.FdtConnector.XmlWrapper;

    /// <summary>
    /// The common part of devices, modules and submodules: name, selection, parameters and the DTMs that fit.
    /// </summary>
    public abstract class AbstractDeviceItem : AbstractBaseElement, IAbstractDeviceItem
    {
        /// <summary>
        /// Created empty in every constructor and never replaced; callers fill it through
        /// UsableDtmProxies. A copy gets its own list holding the same proxy objects, so adding to
        /// one item's list leaves the other unchanged.
        /// </summary>
        private readonly IList<IDtmProxy> usableDtmProxies;
        private readonly string name;
        private readonly bool isSelected;
        private IParameterList parameterList;
        /// <summary>
        /// No constructor here sets it, so a new or copied item has a null Parent until a caller
        /// assigns one.
        /// </summary>
        private IAbstractItem parent;
        private IDtmProxy selectedDtmProxy;
        private bool isRequired;
        private bool isUsable;
        private int indexOfSelectedEntry;

        public IAbstractItem Parent
        {
            get { return this.parent; }
            set { this.parent = value; }
        }

        public string Name
        {
            get { return this.name; }
        }

        public IList<IDtmProxy> UsableDtmProxies
        {
            get { return this.usableDtmProxies; }
        }

        public IDtmProxy SelectedDtmProxy
        {
            get { return this.selectedDtmProxy; }
            set { this.selectedDtmProxy = value; }
        }

        public bool IsRequired
        {
            get { return this.isRequired; }
            set { this.isRequired = value; }
        }

        /// <summary>
        /// The system tag of the DTM node made for this item.
        /// </summary>
        string IAbstractItem.SystemTag
        {
            // Asks each item interface in turn and takes the first non-null tag. A device whose
            // SystemTag is null falls through to the module and submodule checks, and an object
            // implementing none of the three yields null.
            get { return (this as IDeviceItem)?.SystemTag ?? (this as IModuleItem)?.SystemTag ?? (this as ISubModuleItem)?.SystemTag; }
        }

        /// <summary>
        /// Whether the calling system selected this item (the path the call is for).
        /// </summary>
        public bool IsSelected
        {
            get { return this.isSelected; }
        }

        public bool IsUsable
        {
            get { return this.isUsable; }
            set { this.isUsable = value; }
        }

        /// <summary>
        /// Configured with a chosen DTM; Invalid when required and none is chosen yet; Undefined while
        /// several DTMs fit; Unconfigured when none fits.
        /// </summary>
        public ConfigurationStatus ConfigurationStatus
        {
            get
            {
                // The checks run in priority order. A chosen proxy gives Configured even when the
                // item is required; with none chosen, required gives Invalid even when proxies
                // fit. Example: not required, no choice and one usable proxy gives Undefined; with
                // zero usable proxies it gives Unconfigured.
                if (this.selectedDtmProxy != null)
                {
                    return ConfigurationStatus.Configured;
                }
                else if (this.isRequired)
                {
                    return ConfigurationStatus.Invalid;
                }
                else if (this.usableDtmProxies.Count > 0)
                {
                    return ConfigurationStatus.Undefined;
                }
                else
                {
                    return ConfigurationStatus.Unconfigured;
                }
            }
        }

        public int IndexOfSelectedEntry
        {
            get { return this.indexOfSelectedEntry; }
            set { this.indexOfSelectedEntry = value; }
        }

        public IParameterList ParameterList
        {
            get { return this.parameterList; }
            set { this.parameterList = value; }
        }

        public abstract NodeType NodeType { get; }

        protected AbstractDeviceItem(ResourceManager resourceManager, IParameterList parameterList, string name, bool isSelected)
            : base(resourceManager)
        {
            this.usableDtmProxies = new List<IDtmProxy>(3);
            this.parameterList = parameterList;
            this.isSelected = isSelected;
            this.name = name;
            // The check runs after the fields are set, so a null or empty name is logged and then
            // rejected with ArgumentNullException, and no object is handed back.
            if (string.IsNullOrEmpty(this.name))
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Name", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("name");
            }
        }

        protected AbstractDeviceItem(ResourceManager resourceManager, IParameterList parameterList, string name)
            : this(resourceManager, parameterList, name, false)
        {
        }

        /// <summary>
        /// Reads the Name and IsSelected attributes of the element the reader stands on.
        /// </summary>
        protected AbstractDeviceItem(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            this.usableDtmProxies = new List<IDtmProxy>(3);
            this.name = xmlReader.GetAttribute("Name");
            // A missing or empty Name attribute throws ArgumentNullException here without writing
            // a log entry.
            if (string.IsNullOrEmpty(this.name))
            {
                throw new ArgumentNullException("name");
            }

            bool selected;
            // bool.TryParse ignores case and surrounding white space, so "True" and "true" select
            // the item. A missing attribute or any other text, such as "1", leaves it unselected.
            this.isSelected = bool.TryParse(xmlReader.GetAttribute("IsSelected"), out selected) && selected;
        }

        /// <summary>
        /// Copies name, selection, parameters, requirement and the chosen and usable DTMs.
        /// </summary>
        protected AbstractDeviceItem(AbstractDeviceItem item)
            : base(item)
        {
            this.name = GetClonedString(item.Name);
            this.isSelected = item.IsSelected;
            this.isRequired = item.IsRequired;
            this.isUsable = item.IsUsable;
            this.indexOfSelectedEntry = item.IndexOfSelectedEntry;
            // A null parameter list stays null. Otherwise the copy holds a clone, which becomes
            // null if Clone returns something that is not an IParameterList.
            if (item.ParameterList != null)
            {
                this.parameterList = item.ParameterList.Clone() as IParameterList;
            }

            // The chosen proxy is shared by reference, not cloned, so the original and the copy
            // point to the same proxy object.
            this.selectedDtmProxy = item.SelectedDtmProxy;
            this.usableDtmProxies = new List<IDtmProxy>(item.UsableDtmProxies);
        }
    }
}
