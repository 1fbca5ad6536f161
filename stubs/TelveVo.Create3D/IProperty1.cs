// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A property with a typed value.</summary>
    public interface IProperty<T> : IProperty
    {
        new T Value { get; set; }
    }
}
