/*
 * Sphere attached to a parent tool. Its center, radius and monitoring switch are editable values,
 * and it carries two name strings, Name and SphereName.
 */
namespace BelneVel.Interfaces.Safety
{
    public interface ISafetyToolSphere
    {
        IDoubleValueData CenterX { get; }
        IDoubleValueData CenterY { get; }
        IDoubleValueData CenterZ { get; }
        IEnumValueData MonitoringEnabled { get; }
        string Name { get; }
        ISafetyTool ParentTool { get; }
        IDoubleValueData Radius { get; }
        string SphereName { get; }
    }
}
