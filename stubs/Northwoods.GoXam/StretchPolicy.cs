// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
namespace Northwoods.GoXam
{
    /// <summary>How the diagram scales its contents.</summary>
    public enum StretchPolicy
    {
        None, Unstretched, Uniform
    }
}
