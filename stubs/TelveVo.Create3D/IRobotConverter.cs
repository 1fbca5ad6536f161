// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Converts a robot of an older layout to the current robot model.</summary>
    public interface IRobotConverter
    {
        RobotConversionStatus NeedsConversion(IRobot robot);

        void ConvertRobot(IRobot robot);
    }
}
