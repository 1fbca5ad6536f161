// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    /// <summary>
    /// Direct calls into the robot controller simulation (RCS) of a robot instance: an input structure
    /// is marshalled to the named RCS call and its output structure returned.
    /// </summary>
    public interface IDirectRcsAccess
    {
        TOutput CallRcs<TInput, TOutput>(TInput input, string callName)
            where TInput : struct
            where TOutput : struct;
    }
}
