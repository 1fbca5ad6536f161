/*
 * Editor for a property item: it is loaded with an item, can be closed, and states whether it
 * supports multi-selection.
 */
namespace LanviTix.Properties
{
    public interface IPropertyItemEditor
    {
        bool MultiSelectionSupport { get; }

        void Load(IPropertyItem propertyItem);

        void Close();
    }
}
