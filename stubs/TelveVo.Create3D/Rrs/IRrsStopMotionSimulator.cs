// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    /// <summary>
    /// The RCS stop motion simulator of a robot instance: while data collection is on, the
    /// controller's real-time simulation computes the stop of each interpolation cycle.
    /// </summary>
    public interface IRrsStopMotionSimulator : IWrapper, System.IDisposable
    {
        bool CollectToolPositionStopMotionData { get; set; }

        bool CollectRobotStopMotionData { get; set; }

        int InterpolationCyclesToSkip { get; set; }

        int StopType { get; set; }

        (int stop0, int stop1) GetAvailableStopTypes();

        void AddToolPointPosition(int key, Matrix position, double radius);
    }
}
