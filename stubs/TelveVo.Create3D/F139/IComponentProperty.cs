// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A property of a component, with the host's reactions to changes.</summary>
    public interface IComponentProperty : IProperty
    {
        bool RebuildsComponentWhenChanged { get; set; }

        bool UpdatesSimulationWhenChanged { get; set; }

        bool ConfiguresComponentWhenChanged { get; set; }
    }
}
