// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A property of a component with the flags that say what a change does.</summary>
    public partial interface IComponentProperty : IProperty
    {
        bool ConfiguresComponentWhenChanged { get; set; }
        bool IsEditableDuringSimulation { get; set; }
        bool RebuildsComponentWhenChanged { get; set; }
        bool UpdatesSimulationWhenChanged { get; set; }
    }
}
