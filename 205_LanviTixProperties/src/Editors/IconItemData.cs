namespace LanviTix.Properties.Editors
{
    /// <summary>
    /// Data for <see cref="IconItemEditor" />.
    /// </summary>
    public class IconItemData : IIconItemData
    {
        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public string Source { get; set; }
    }
}
