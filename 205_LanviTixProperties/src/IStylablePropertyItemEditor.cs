/*
 * A property item editor whose view mode, such as grid cell or toolbar, can be set.
 */
namespace LanviTix.Properties
{
    public interface IStylablePropertyItemEditor : IPropertyItemEditor
    {
        PropertyViewMode ViewMode { get; set; }
    }
}
