namespace BelneVel.AFApplicationCore.Contracts
{
    using System.Diagnostics;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// The toolbar item type.
    /// </summary>
    public enum ToolbarItemType
    {
        /// <summary>
        /// The button.
        /// </summary>
        Button,

        /// <summary>
        /// The toggle button.
        /// </summary>
        ToggleButton
    }

    /// <summary>
    /// A configured toolbar item.
    /// </summary>
    [XmlRoot("ToolbarItem")]
    [DebuggerDisplay("{Command}")]
    public class ToolbarItem : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Key of the command that this toolbar item invokes.
        /// </summary>
        [XmlAttribute("Command")]
        public string Command { get; set; }

        [XmlAttribute("ImageSource")]
        public string ImageSource { get; set; }

        /// <summary>
        /// The order in which items are merged into the toolbar. A lower value places the item
        /// earlier.
        /// </summary>
        [XmlAttribute("MergeOrder")]
        public int MergeOrder
        {
            get { return this.mergeOrder; }
            set { this.mergeOrder = value; }
        }

        [XmlAttribute("Type")]
        public ToolbarItemType Type { get; set; }

        /// <summary>
        /// Defaults to int.MaxValue, so items without a MergeOrder sort last.
        /// </summary>
        private int mergeOrder = int.MaxValue;
    }
}
