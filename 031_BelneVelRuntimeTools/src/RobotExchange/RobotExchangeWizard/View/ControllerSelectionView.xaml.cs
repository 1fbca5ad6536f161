/*
 * Code-behind for the controller selection page. On load, and on Ctrl+F, it puts keyboard focus in
 * the search box. A double-click asks the data context's view model to move to the next wizard
 * page. After a search, it selects the list entry automatically if exactly one entry remains.
 */
using System.CodeDom.Compiler;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Xml.Serialization;
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Windows;
using BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.ViewModels;
using BelneVel.Controls.Wizard.Contracts;
using BelneVel.RuntimeTools.Resources;

namespace BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.View
{
	/// <summary>
	/// Interaction logic for ControllerSelectionView.xaml
	/// </summary>
	public partial class ControllerSelectionView
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerSelectionView"/> class.
        /// </summary>
	    public ControllerSelectionView()
		{
			InitializeComponent();
            // Focus is set in Loaded rather than in the constructor, because the search box cannot
            // take focus before the view is part of the visual tree.
            this.Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            searchTextBox.Focus();
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Either Control key counts: the two key states are OR-ed, and the Down flag is then
            // tested on the combined value.
            if (e.Key == Key.F && ((Keyboard.GetKeyStates(Key.LeftCtrl) | Keyboard.GetKeyStates(Key.RightCtrl)) & KeyStates.Down) == KeyStates.Down)
            {
                searchTextBox.Focus();
                // Marking the preview event handled stops the F key from also being typed into
                // whichever control had focus.
                e.Handled = true;
            }
        }

        private void OnPreviewMouseDoubleClick(object sender, RoutedEventArgs e)
        {
            // Any other DataContext type gives null, and the double-click then does nothing.
            ControllerSelectionViewModel viewModel = this.DataContext as ControllerSelectionViewModel;

            if (viewModel != null)
            {
                viewModel.NavigateNextCommand.Execute(null);
            }
        }

        private void OnSearch(object sender, RoutedEventArgs routedEventArgs)
        {
            if (listRobotExchangeView == null)
            {
                return;
            }

            // With one match left after filtering, that match is selected so the user can continue
            // without clicking it; zero or several matches leave the selection as it is.
            if (listRobotExchangeView.Items.Count == 1)
            {
                listRobotExchangeView.SelectedItem = listRobotExchangeView.Items[0];
            }

            // The search event is marked handled, so it stops routing past this view.
            routedEventArgs.Handled = true;
        }
    }
}
