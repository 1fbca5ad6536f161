// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface ISimInterface
    {
        bool IsLogical { get; set; }
        bool IsApplication { get; }
        System.Collections.Generic.IEnumerable<ISimComponent> ConnectedComponents { get; }
        ISimInterfaceSection CreateSection(string name);
    }
}
