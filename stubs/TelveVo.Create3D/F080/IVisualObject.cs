// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>An object of the 3D world with properties.</summary>
    public partial interface IVisualObject : IPropertyContainer, IWrapper
    {
        Matrix TransformationInReference { get; set; }
    }
}
