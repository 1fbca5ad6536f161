// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>The legend text of a line.</summary>
    public class PenDescription : Description
    {
        public PenDescription()
            : base(string.Empty)
        {
        }

        public PenDescription(string description)
            : base(description)
        {
        }
    }
}
