namespace Syritia.ObjectStoreUI.Views
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    using Syritia.Components;
    using Syritia.ObjectStoreUI.StructureProvider;

    /// <summary>
    /// Configuration for catalog view control.
    /// </summary>
    [XmlRoot(ElementName = "CatalogView")]
    public class CatalogViewConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// The name of the selected catalog.
        /// </summary>
        private string catalogName;

        /// <summary>
        /// The name of the catalog control to check.
        /// </summary>
        private string catalogCheck;

        /// <summary>
        /// True if check boxes are shown, otherwise false.
        /// </summary>
        private bool showCheckBoxes;

        /// <summary>
        /// True if the corresponding catalog is hidden, otherwise false.
        /// </summary>
        private bool hidden;

        /// <summary>
        /// The name of the catalog structure provider.
        /// </summary>
        private String provider = "Syritia.ObjectStoreUI.StructureProvider.CatalogStructureProvider, Syritia.ObjectStoreUI";

        /// <summary>
        /// True if the control can accept drops, otherwise false.
        /// </summary>
        private bool allowDrop = true;

        /// <summary>
        /// The name of the catalog view control that uses this configuration.
        /// </summary>
        private string catalogViewName;

        /// <summary>
        /// The full qualified name of the icon.
        /// </summary>
        private string iconName;

        /// <summary>
        /// The name of the context menu.
        /// </summary>
        private string contextMenuName;

        /// <summary>
        /// The full qualified name of the structure view control.
        /// </summary>
        private string structureViewControl = "Syritia.ObjectStoreUI.Views.StructureTreeView, Syritia.ObjectStoreUI";

        /// <summary>
        /// The selection mode.
        /// </summary>
        private StructureViewSelectionMode selectionMode;

        /// <summary>
        /// Source file names which shall be ensured to be shown.
        /// </summary>
        private string[] ensureVisible;

        /// <summary>
        /// Indicating whether the catalog is shown as root node.
        /// </summary>
        private bool showRoot;

        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogViewConfiguration"/> class.
        /// </summary>
        public CatalogViewConfiguration()
        {
        }

        /// <summary>
        /// Gets or sets a value for the selection mode of the structure provider (single, multiple, multiple exact).
        /// </summary>
        [XmlAttribute]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(StructureViewSelectionMode.Single)]
        [Description("Indicating whether the control allows multi selection.")]
        public StructureViewSelectionMode SelectionMode
        {
            get
            {
                return this.selectionMode;
            }

            // The field's zero value must stay StructureViewSelectionMode.Single. DefaultValue
            // names Single, and a missing attribute leaves the field at zero.
            set
            {
                this.selectionMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the Catalog.
        /// </summary>
        [XmlAttribute]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(null)]
        [Description("The name of the Catalog.")]
        public string CatalogName
        {
            get
            {
                return this.catalogName;
            }

            // Null is allowed and is the default, so a missing attribute leaves this null.
            set
            {
                this.catalogName = value;
            }
        }

        /// <summary>
        /// Gets or sets the CatalogCheck which is used instead of the CatalogName to check if this configuration
        /// is responsible for the selected catalog.
        /// </summary>
        [XmlAttribute]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(null)]
        [Description("Alternative to CatalogName to check if this configuration is responsible for the catalog.")]
        public string CatalogCheck
        {
            get
            {
                return this.catalogCheck;
            }

            // This name is stored independently of CatalogName. The setter does not clear or check
            // CatalogName.
            set
            {
                this.catalogCheck = value;
            }
        }

        /// <summary>
        /// Gets or sets the full qualified name of the used structure provider.
        /// </summary>
        [XmlAttribute]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue("Syritia.ObjectStoreUI.StructureProvider.CatalogStructureProvider, Syritia.ObjectStoreUI")]
        [Description("The qualified type name of the used structure provider.")]
        public string Provider
        {
            // Before any assignment, this returns the field initializer. The initializer equals
            // the DefaultValue string, so XmlSerializer omits the attribute until a different
            // provider is set.
            get
            {
                return this.provider;
            }

            set
            {
                // Null is rejected because the setter has no fallback to the default provider type
                // name. Without this check a null would reach the stored field, and XmlSerializer
                // would drop the attribute on save.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // An empty name is rejected as well. Once a value has been assigned, the field can
                // never again be null or empty.
                if (value.Length == 0)
                {
                    throw new ArgumentException("Invalid empty string.", "value");
                }

                this.provider = value;
            }
        }

        /// <summary>
        /// Gets or sets the system name of the catalog view control this configuration is assigned to.
        /// </summary>
        [XmlAttribute]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(null)]
        [Description("The system name of the catalog view control this configuration is assigned to.")]
        public string CatalogViewName
        {
            get
            {
                return this.catalogViewName;
            }

            set
            {
                this.catalogViewName = value;
            }
        }

        /// <summary>
        /// Gets or sets a value whether check boxes are shown.
        /// </summary>
        [XmlAttribute]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(false)]
        [Description("Indicates showing check boxes.")]
        public bool ShowCheckBoxes
        {
            get
            {
                return this.showCheckBoxes;
            }

            set
            {
                this.showCheckBoxes = value;
            }
        }

        /// <summary>
        /// Gets or sets a value whether the corresponding catalog is hidden.
        /// </summary>
        [XmlAttribute]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(false)]
        [Description("Indicating whether the corresponding catalog is hidden.")]
        public bool Hidden
        {
            get
            {
                return this.hidden;
            }

            set
            {
                this.hidden = value;
            }
        }

        /// <summary>
        /// Gets or sets a value whether the provider can accept drop from outside.
        /// </summary>
        [XmlAttribute]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(true)]
        [Description("Indicating whether the control can accept data that the user drags onto it.")]
        public bool AllowDrop
        {
            get
            {
                return this.allowDrop;
            }

            // The field starts as true to match DefaultValue(true). Only a false value is written
            // as an attribute, and a missing attribute reads back as true.
            set
            {
                this.allowDrop = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the icon which is shown in the tab.
        /// </summary>
        [XmlAttribute]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(null)]
        [Description("The name of the icon shown in the tab.")]
        public string IconName
        {
            get
            {
                return this.iconName;
            }

            set
            {
                this.iconName = value;
            }
        }

        /// <summary>
        /// Gets or sets the full qualified name of the structure view control.
        /// </summary>
        [XmlAttribute]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue("Syritia.ObjectStoreUI.Views.StructureTreeView, Syritia.ObjectStoreUI")]
        [Description("The full qualified type name of the structure view control.")]
        public string StructureViewControl
        {
            // The initializer matches the DefaultValue attribute, so the default type name is
            // never written to XML. If either string changes alone, the default is saved on every
            // write.
            get
            {
                return this.structureViewControl;
            }

            // Unlike Provider, this setter accepts null and empty strings and stores them
            // unchanged. A null value makes XmlSerializer drop the attribute, so on reload the
            // field keeps its initializer.
            set
            {
                this.structureViewControl = value;
            }
        }

        /// <summary>
        /// Gets or sets a value for the system name of the context menu.
        /// </summary>
        [XmlAttribute]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(null)]
        [Description("The system name of the context menu.")]
        public string ContextMenuName
        {
            get
            {
                return this.contextMenuName;
            }

            set
            {
                this.contextMenuName = value;
            }
        }

        /// <summary>
        /// Gets or sets source file names which shall be ensured to be shown (expanded and visible).
        /// </summary>
        [XmlElement("EnsureVisible", typeof(string))]
        [DefaultValue(null)]
        public string[] EnsureVisible
        {
            get
            {
                return this.ensureVisible;
            }

            // The array is stored by reference with no copy. A null array writes no EnsureVisible
            // elements. XmlSerializer adds one repeated EnsureVisible element per entry.
            set
            {
                this.ensureVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value whether the catalog is shown as root node.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        [Description("Gets or sets a value whether the catalog is shown as root node.")]
        public bool ShowRoot
        {
            get
            {
                return this.showRoot;
            }

            // ShowRoot is the only attributed property without RefreshProperties. Changing it in a
            // property grid does not re-query the other properties.
            set
            {
                this.showRoot = value;
            }
        }
    }
}
