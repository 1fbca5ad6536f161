// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public static class PropertyHelper
    {
        /// <summary>Finds the property of the given name; false when the container has none.</summary>
        public static bool TryGetProperty(IPropertyContainer container, string name, out IProperty property)
        {
            property = container?.GetProperty(name);
            return property != null;
        }
    }
}
