// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A geometry or frame feature of a component.</summary>
    public interface IFeature : IVisualObject
    {
        void Delete();
    }
}
