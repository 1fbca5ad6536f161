// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>The text a legend shows for a graph.</summary>
    public abstract class Description
    {
        protected Description(string description)
        {
            this.Brief = description;
        }

        public string Brief { get; }

        public override string ToString() => this.Brief;
    }
}
