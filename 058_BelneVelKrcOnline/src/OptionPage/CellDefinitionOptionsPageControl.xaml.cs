/*
 * Code-behind of the WPF control hosted by CellDefinitionOptionsPage. It loads its XAML, and the
 * page assigns its data context.
 */
using System.Windows;

namespace BelneVel.KrcOnline.OptionPage
{
    /// <summary>
    /// Interaktionslogik für CellDefinitionOptionsPageControl.xaml
    /// </summary>
    public partial class CellDefinitionOptionsPageControl
    {
        public CellDefinitionOptionsPageControl()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {            
        }
    }
}
