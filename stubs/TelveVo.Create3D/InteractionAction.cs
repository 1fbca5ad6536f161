// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>
    /// What a manipulation in the 3D view does with its target (the host's TelveVo.Create3D.Action; named apart here
    /// because a type Action in this namespace would clash with System.Action in every file importing both).
    /// </summary>
    public enum InteractionAction
    {
        Move,
        Copy,
        Add
    }
}
