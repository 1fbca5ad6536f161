// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>An interface field that exports the joints of the component to the connected one.</summary>
    public interface ISimInterfaceJointExportField : ISimInterfaceField
    {
        bool ExportJoints { get; }
    }
}
