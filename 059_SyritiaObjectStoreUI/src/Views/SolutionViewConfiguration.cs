using System;
using Syritia.Components;

namespace Syritia.ObjectStoreUI.Views
{
    /// <summary>
    /// A view with multiple 'SolutionView' instances which can use any type of structure available to display the connected object store.
    /// </summary>
    [System.Xml.Serialization.XmlRoot( "SolutionView" )]
    public class SolutionViewConfiguration : SyritiaComponentConfigurationListItem
    {
        #region SyritiaComponentConfiguration Members

        /// <summary>
        /// The field starts at the enum's zero value, while DefaultValue declares Single. Single is
        /// never written to XML, so a missing attribute must reload as Single.
        /// </summary>
        private StructureProvider.StructureViewSelectionMode selectionMode;

        /// <summary>
        /// Indicating whether the control allows multi selection.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
        [System.ComponentModel.DefaultValue( StructureProvider.StructureViewSelectionMode.Single )]
        [System.ComponentModel.Description( "Indicating whether the control allows multi selection." )]
        public StructureProvider.StructureViewSelectionMode SelectionMode
        {
            get { return selectionMode; }
            set { selectionMode = value; }
        }

        /// <summary>
        /// This initializer must stay equal to the DefaultValue string below. XmlSerializer skips
        /// writing a value that equals DefaultValue, and a missing attribute leaves the field as
        /// initialized, so a mismatch would load an unwritten value as the initializer instead.
        /// </summary>
        private string provider = "Syritia.ObjectStoreUI.StructureProvider.DomainObjectsProvider, Syritia.ObjectStoreUI";

        /// <summary>
        /// The Type specifies the full qualified type name of the StructureProvider.
        /// </summary>
        /// <seealso cref="StructureViewControl"/>
        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
        [System.ComponentModel.DefaultValue( "Syritia.ObjectStoreUI.StructureProvider.DomainObjectsProvider, Syritia.ObjectStoreUI" )]
        [System.ComponentModel.Description( "The Type specifies the full qualified type name of the StructureProvider." )]
        public string Provider
        {
            get { return provider; }
            set
            {
                // XmlSerializer calls this setter whenever the attribute is present, so
                // Provider="" in the XML makes loading fail rather than falling back to the
                // default.
                if( value == null )
                    throw new ArgumentNullException( "value" );
                if( value.Length == 0 )
                    throw new ArgumentException( "Invalid empty string.", "value" );

                provider = value;
            }
        }

        /// <summary>
        /// Null values are not written as attributes and reload as null.
        /// </summary>
        private string solutionViewName;

        /// <summary>
        /// The system name of the project view control this configuration is assigned to.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
        [System.ComponentModel.DefaultValue( null )]
        [System.ComponentModel.Description( "The system name of the project view control this configuration is assigned to." )]
        public string SolutionViewName
        {
            get { return solutionViewName; }
            set { solutionViewName = value; }
        }

        private string displayName;

        /// <summary>
        /// The display name ofthis view
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
        [System.ComponentModel.DefaultValue( null )]
        [System.ComponentModel.Description( "The display name of this view." )]
        public string DisplayName
        {
            get { return displayName; }
            set
            {
                // The field starts null, but once set it can never be cleared back to null or
                // empty.
                if( value == null )
                    throw new ArgumentNullException( "value" );
                if( value.Length == 0 )
                    throw new ArgumentException( "Invalid empty string.", "value" );

                displayName = value;
            }
        }

        /// <summary>
        /// This matches DefaultValue(true), so true is not written and a missing AllowDrop
        /// attribute reads back as true.
        /// </summary>
        private bool allowDrop = true;

        /// <summary>
        /// Indicating whether the control can accept data that the user drags onto it.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
        [System.ComponentModel.DefaultValue( true )]
        [System.ComponentModel.Description( "Indicating whether the control can accept data that the user drags onto it." )]
        public bool AllowDrop
        {
            get { return allowDrop; }
            set { allowDrop = value; }
        }

        private string iconName;

        /// <summary>
        /// The name ofthe icon shown in the tab
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
        [System.ComponentModel.DefaultValue( null )]
        [System.ComponentModel.Description( "The name of the icon shown in the tab." )]
        public string IconName
        {
            get { return iconName; }
            set { iconName = value; }
        }

        /// <summary>
        /// Keep this in sync with the DefaultValue below for the same reason as the provider
        /// default. Unlike Provider, this setter accepts null and empty values.
        /// </summary>
        private string structureViewControl = "Syritia.ObjectStoreUI.Views.StructureTreeView, Syritia.ObjectStoreUI";

        /// <summary>
        /// The full qualified type name of the structure view control.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
        [System.ComponentModel.DefaultValue( "Syritia.ObjectStoreUI.Views.StructureTreeView, Syritia.ObjectStoreUI" )]
        [System.ComponentModel.Description( "The full qualified type name of the structure view control." )]
        public string StructureViewControl
        {
            get { return structureViewControl; }
            set { structureViewControl = value; }
        }

        private string contextMenuName;

        /// <summary>
        /// The system name ofthe context menu
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.RefreshProperties( System.ComponentModel.RefreshProperties.All )]
        [System.ComponentModel.DefaultValue( null )]
        [System.ComponentModel.Description( "The system name of the context menu." )]
        public string ContextMenuName
        {
            get { return contextMenuName; }
            set { contextMenuName = value; }
        }
        #endregion
    }
}
