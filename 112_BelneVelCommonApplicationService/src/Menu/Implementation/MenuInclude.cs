using System.ComponentModel;
using System.Xml.Serialization;

using Syritia.Components;

using BelneVel.Common.Configuration;

namespace BelneVel.Common.ApplicationServices.Menu.Implementation
{
    /// <summary>
    /// Represents a reference to another root menu that gets included here.
    /// </summary>
    public class MenuInclude : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Resolved by MenuRoot.MergeChildren through the provider indexer. An unknown name throws
        /// KeyNotFoundException during merging.
        /// </summary>
        private string menuName;

        /// <summary />
        public MenuInclude()
        { }
        /// <summary>
        /// SystemName of Menu to be included.
        /// </summary>
        [XmlAttribute("MenuName"), Description("The system name of the menu to be included")]
        public string MenuName
        {
            get { return this.menuName; }
            set { this.menuName = value; }
        }

        /// <inheritdoc />
        public override void Validate()
        {
            base.Validate();
            // The name must be set. An include without a target would fail only later, when
            // merging.
            ConfigurationHelpers.CheckStringProperty(this, "MenuName");
        }
    }
}
