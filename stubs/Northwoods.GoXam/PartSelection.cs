// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
namespace Northwoods.GoXam
{
    public partial class Part
    {
        /// <summary>Whether the part is among its diagram's selected parts.</summary>
        public bool IsSelected
        {
            get { return this.Diagram != null && this.Diagram.SelectedParts.Contains(this); }
            set
            {
                if (this.Diagram == null || value == this.IsSelected)
                {
                    return;
                }
                if (value)
                {
                    this.Diagram.SelectedParts.Add(this);
                }
                else
                {
                    this.Diagram.SelectedParts.Remove(this);
                }
            }
        }
    }
}
