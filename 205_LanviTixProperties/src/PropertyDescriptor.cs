/*
 * Holds two enums: the view modes an editor can be shown in, and the styles of info text.
 */
using LanviTix.Properties.Editors;

namespace LanviTix.Properties
{
    public enum PropertyViewMode
    {
        PropertyGrid,
        Cell,
        CellEdit,
        Standalone,
        PropertyPanel,
        QuickInfo,
        Compact,
        Inline,
        Toolbar
    }


    public enum InfoTextStyle
    {
        Normal,
        Warning,
        Error,
        /// <summary>
        /// These aliases share values with Normal and Warning, so they are the same value at run
        /// time and cannot be given separate switch cases.
        /// </summary>
        Info = Normal,
        Information = Normal,
        ImportantInfo = Warning,
    }
}
