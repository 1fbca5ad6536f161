// Stand-in for the Syncfusion WinForms tools library (commercial, not served here): only the members this code calls.
namespace Syncfusion.Windows.Forms.Tools
{
    public class GridBagConstraints
    {
    }
}
