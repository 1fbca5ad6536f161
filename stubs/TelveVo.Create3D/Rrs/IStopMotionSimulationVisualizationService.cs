// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    /// <summary>The host's renderer of stop motion simulation results (stop spheres and deviation paths).</summary>
    public interface IStopMotionSimulationVisualizationService
    {
        IRrsStopMotionSimulator RrsStopSimulator { set; }

        ISimNode RobotRootNode { set; }

        bool VisualizeSpheres { set; }

        bool VisualizePaths { set; }

        IMaterial SphereMaterial { set; }

        void ClearPathMaterials();

        void AddPathMaterial(double distance, IMaterial material);

        void MoveGeometry(IGeometryFeature geometry, Matrix transformation);

        void ClearGeometry();
    }
}
