// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface ISimComponent
    {
        IBehavior GetBehavior(BehaviorType type);
        string Name { get; set; }
        IComponentMetadata ComponentMetadata { get; }
        ISimNode RootNode { get; }
        System.Collections.Generic.IEnumerable<ISimNode> Nodes { get; }
        IRobot GetRobot();
    }
}
