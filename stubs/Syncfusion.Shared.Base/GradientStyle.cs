// Stand-in for the Syncfusion WinForms base library (commercial, not served here): only the members this code calls.
namespace Syncfusion.Drawing
{
    public enum GradientStyle
    {
        None,
        BackwardDiagonal,
        Vertical
    }
}
