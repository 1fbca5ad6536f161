// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
namespace Northwoods.GoXam
{
    /// <summary>How a link's route is curved.</summary>
    public enum LinkCurve
    {
        None
    }
}
