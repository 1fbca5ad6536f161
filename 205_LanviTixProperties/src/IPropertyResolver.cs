/*
 * Resolves a property box for a selected object it can handle, and carries a priority.
 */
namespace LanviTix.Properties
{
    public interface IPropertyResolver
    {
        int Priority { get; }
        bool CanHandle(object selectedObject);
        IPropertyBox GetProperties(object selectedObject);
    }
}
