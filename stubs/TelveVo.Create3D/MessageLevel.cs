// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public enum MessageLevel
    {
        Info,
        Error,
        Information,
        Warning,
        Debug = 12,
        ERROR = Error,
        CriticalError = 10,
        Trace = 11,
        Critical = 10,
        error = Error
    }
}
