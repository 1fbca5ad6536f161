// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
namespace Northwoods.GoXam.Layout
{
    /// <summary>Places nodes as linked bodies pulling and pushing one another.</summary>
    public class ForceDirectedLayout : DiagramLayout
    {
    }
}
