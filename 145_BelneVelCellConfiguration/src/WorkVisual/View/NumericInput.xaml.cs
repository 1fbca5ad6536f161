using System.Windows;

namespace BelneVel.CellConfiguration.WorkVisual.View
{
    /// <summary>
    /// Interaction logic for NumericInput.xaml
    /// </summary>
    public partial class NumericInput : ResourceDictionary
    {
    }
}
