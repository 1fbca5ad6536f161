// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The progress shown by the host while a long operation runs.</summary>
    public interface IProgressContext
    {
        double Value { get; set; }
        bool IsIndeterminate { get; set; }
    }
}
