// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public enum BehaviorType
    {
        MotionController,
        RobotController,
        RobotExecutor,
        LengthSensor,
        CylinderSensor,
        PathSensor,
        Signal,
        SignalMap,
        ActionDictionary,
        Custom,
        GenericBehavior,
        TechnologyPacket,
        TechPackageInterface,
        RrsRobotController,
        Python,
        ActionContainer,
        // Names used by the ObjectStoreMagic code (105).
        Robot = RrsRobotController,
        BooleanSignalMap = 16,
        RRSRobotController = RrsRobotController,
    }
}
