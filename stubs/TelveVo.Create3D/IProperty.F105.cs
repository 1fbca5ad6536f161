// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IProperty
    {
        /// <summary>The component, behavior or statement the property belongs to.</summary>
        IPropertyContainer Container { get; }
    }
}
