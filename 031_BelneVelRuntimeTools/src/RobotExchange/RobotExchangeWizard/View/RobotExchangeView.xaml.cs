/*
 * Code-behind for the robot list page. It focuses the search box once the view has loaded. A
 * double-click runs the next-page command of a RobotExchangeViewModel data context. When a search
 * leaves exactly one robot in the list, that robot is selected.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Serialization;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Controls.Wizard.Contracts;
using BelneVel.RuntimeTools.Resources;
using BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.View;
using BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.ViewModels;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.View
{
	/// <summary>
	/// Interaction logic for RobotExchangeView.xaml
	/// </summary>
	public partial class RobotExchangeView 
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="RobotExchangeView"/> class.
        /// </summary>
        public RobotExchangeView()
		{
			InitializeComponent();
            // Focus waits for Loaded because the search box cannot take focus until the view is in
            // the visual tree.
            this.Loaded += OnLoaded;
            
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            searchTextBox.Focus();
        }

        private void OnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A DataContext of any other type makes the cast yield null, so the double-click is
            // ignored.
            RobotExchangeViewModel viewModel = this.DataContext as RobotExchangeViewModel;

            if (viewModel != null)
            {
                viewModel.NavigateNextCommand.Execute(null);
            }
        }

        private void OnSearch(object sender, RoutedEventArgs routedEventArgs)
        {
            // The search event can arrive before the list control field has been assigned, so a
            // null list simply returns.
            if(robotsListView == null)
            {
                return;
            }

            // Only a single remaining match is auto-selected. Unlike the controller page, the
            // event is not marked handled here, so it keeps routing.
            if (robotsListView.Items.Count == 1)
            {
                robotsListView.SelectedItem = robotsListView.Items[0];
            }
        }
    }
}
