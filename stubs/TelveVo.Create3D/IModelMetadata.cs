// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Metadata of a model file.</summary>
    public interface IModelMetadata
    {
        string Name { get; }
    }
}
