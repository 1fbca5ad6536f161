// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
namespace Northwoods.GoXam
{
    /// <summary>A diagram element shown for one data item.</summary>
    public class Part
    {
        /// <summary>The model data this part shows.</summary>
        public object Data { get; set; }
    }
}
