/*
 * Extender that, for a selected object it can handle, adds properties to an extendable property
 * box; it also carries a priority.
 */
namespace LanviTix.Properties
{
    public interface IPropertyExtender
    {
        int Priority { get; }
        bool CanHandle(object selectedObject);
        void Extend(object selectedObject, IExtendablePropertyBox propertyBox);
    }
}
