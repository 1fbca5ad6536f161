// Stand-in for the Syncfusion WinForms tools library (commercial, not served here): only the members this code calls.
namespace Syncfusion.Windows.Forms.Tools
{
    /// <summary>Where an <see cref="AutoLabel"/> stands beside its control.</summary>
    public enum AutoLabelPosition
    {
        Left,
        Top,
        Above
    }
}
