/*
 * Creates IMultiGeometryPart instances and removes them again.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath
{
    public interface IMultiGeometryManipulator
    {
        IMultiGeometryPart CreatePart();

        void RemovePart(IMultiGeometryPart part);
    }
}
