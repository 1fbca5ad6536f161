// Stand-in for the 3D host path snapper (part of the host program, not available here): only the members this code calls.
namespace TelveVo.UX.PathSnapper
{
    /// <summary>The snapper overlay that creates and removes geometry parts.</summary>
    public interface IMultiGeometryManipulator
    {
        IMultiGeometryPart CreatePart();

        void RemovePart(IMultiGeometryPart part);
    }
}
