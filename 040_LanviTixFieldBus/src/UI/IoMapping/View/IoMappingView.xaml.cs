/*
 * Hosts two tree panels. The view-model constructor sets the DataContext and, each time the view
 * becomes visible, turns off docking on a ContentPane parent. The refresh button clears the grid
 * customizations in both panels.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DockManager;
using LanviTix.FieldBus.UI.IoMapping.Interface;

namespace LanviTix.FieldBus.UI.IoMapping.View
{
    public partial class IoMappingView : UserControl
    {
        private readonly IIoMappingViewModel ioMappingViewModel;

        public IoMappingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent runs before the
        /// DataContext is assigned.
        /// </summary>
        public IoMappingView(IIoMappingViewModel ioMappingViewModel) : this()
        {
            this.ioMappingViewModel = ioMappingViewModel;
            DataContext = ioMappingViewModel;
            IsVisibleChanged += IoMappingView_IsVisibleChanged;
        }

        //Permanent disable docking
        private void IoMappingView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue is a boxed bool, and only the change to visible is handled.
            if (e.NewValue is true)
            {
                // When the view is not hosted directly in a ContentPane, nothing changes.
                if ((Parent as ContentPane) is { } pane)
                {
                    pane.AllowDocking = false;
                }
            }
        }

        private void RefreshButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The grids are named elements from the panels' XAML; every customization type is
            // reset on both the left and the right grid.
            ioTreePanelLeft.xamTreeGrid.ClearCustomizations(CustomizationType.All);
            ioTreePanelRight.xamTreeGrid.ClearCustomizations(CustomizationType.All);
        }
    }
}
