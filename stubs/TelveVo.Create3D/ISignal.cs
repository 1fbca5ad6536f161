// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A signal of a component.</summary>
    public partial interface ISignal : INamed
    {
        ISimNode Node { get; }

        bool IsValid { get; }
    }
}
