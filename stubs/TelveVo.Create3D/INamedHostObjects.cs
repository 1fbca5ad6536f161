// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    // The host's program objects are named objects: its trees show them by name.
    public partial interface IStatement : INamed, IWrapper
    {
    }

    public partial interface IProgram : INamed, IWrapper
    {
    }

    public partial interface IPositionFrame : INamed, IWrapper
    {
    }

    public partial interface IBehavior : INamed
    {
    }
}
