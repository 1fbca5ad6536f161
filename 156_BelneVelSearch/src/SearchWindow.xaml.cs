/*
 * Code-behind for the modeless search dialog, which keeps its state in a SearchWindowViewModel set
 * as DataContext in the constructor. Public methods let the owner fill the provider list, choose
 * the selected provider by instance or id, set the search text and show or activate the window.
 * Most of them do nothing when the DataContext is not that view model. The view model's no-results
 * and starting-point events are answered with message boxes and a refocus. Closing detaches those
 * handlers once, and the view model is disposed after the window has closed.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Syritia.UIFramework;
using BelneVel.AtomsServices.Interfaces.Search;

namespace BelneVel.Search
{
    /// <summary>
    /// Interaction logic for SearchWindow.xaml
    /// </summary>
    public partial class SearchWindow : Window
    {
        private readonly IUIFramework2 uiFramework;
        /// <summary>
        /// Set by the first Close call, so later calls, such as Escape followed by the close
        /// button, return at once.
        /// </summary>
        private bool closing;

        /// <summary>
        /// The refocus action and replace mode go to the view model, and its events are subscribed
        /// before it becomes the DataContext.
        /// </summary>
        public SearchWindow( IUIFramework2 uiFramework, bool replaceMode, Action refocus)
        {
            this.uiFramework = uiFramework;
            InitializeComponent();
            var viewModel = new SearchWindowViewModel(uiFramework)
            {
                Refocus = refocus,
                ReplaceMode = replaceMode
            };
            viewModel.NoResultsFound += SearchWindowViewModelNoResultsFound;
            viewModel.StartingPointReached += SearchWindowViewModelStartingPointReached;
            DataContext = viewModel;

            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        /// <summary>
        /// Gives an empty string, never null, when there is no view model or no selected provider.
        /// </summary>
        public string SelectedProviderId
        {
            get
            {
                var viewModel = DataContext as SearchWindowViewModel;
                if (viewModel == null)
                    return string.Empty;

                return viewModel.SelectedProvider?.Id ?? string.Empty;
            }
        }

        public void Activate(string text)
        {
            var viewModel = DataContext as SearchWindowViewModel;
            if (viewModel != null)
            {
                viewModel.SearchText = text;
            }
            Activate();
        }

        /// <summary>
        /// A provider not already in the list is ignored, but the window is still activated.
        /// </summary>
        public void Activate(ISearchProvider provider)
        {
            var viewModel = DataContext as SearchWindowViewModel;
            if (viewModel != null && viewModel.SearchProviders.Contains(provider))
            {
                viewModel.SelectedProvider = provider;
            }

            Activate();
        }

        public void AddSearchProvider(ISearchProvider provider)
        {
            var viewModel = DataContext as SearchWindowViewModel;
            if (viewModel == null)
                return;

            // The same instance is never listed twice, so adding a provider again has no effect.
            if (viewModel.SearchProviders.Contains(provider))
                return;

            viewModel.SearchProviders.Add(provider);
        }

        public void ClearSearchProviders()
        {
            var viewModel = DataContext as SearchWindowViewModel;
            if (viewModel == null)
                return;

            viewModel.SearchProviders.Clear();
            viewModel.SelectedProvider = null;
        }

        /// <summary>
        /// This hides Window.Close rather than overriding it, so calls through a Window reference
        /// skip the guard and the handler detaching.
        /// </summary>
        public new void Close()
        {
            if (closing)
                return;

            closing = true;
            var viewModel = DataContext as SearchWindowViewModel;
            if (viewModel != null)
            {
                viewModel.NoResultsFound -= SearchWindowViewModelNoResultsFound;
                viewModel.StartingPointReached -= SearchWindowViewModelStartingPointReached;
            }

            base.Close();
        }
        public void InvalidatedSearch()
        {
            var viewModel = DataContext as SearchWindowViewModel;
            if (viewModel != null)
            {
                viewModel.InvalidateSearch();
            }
        }

        /// <summary>
        /// Focuses the main form, or its owner, and then this window again, so focus comes back
        /// after a message box.
        /// </summary>
        public void Refocus()
        {
            if (uiFramework != null)
            {
                // If hidden focus the main window instead
                var winFormsWindow = uiFramework.UIParent as System.Windows.Forms.Form ;
                if (winFormsWindow != null)
                {
                    // Focuses the owner of the UI parent form, or the form itself when it has
                    // none. The dialog is focused again right after.
                    (winFormsWindow.Owner ?? winFormsWindow).Focus();
                }
            }
            // Try to refocus
            Focus();
        }

        public void SelectedProviderById(string id)
        {
            var viewModel = DataContext as SearchWindowViewModel;
            if (viewModel != null)
            {
                // An unknown id leaves the current selection unchanged.
                var provider = viewModel.SearchProviders.FirstOrDefault(candidate => candidate.Id == id);
                if (provider != null)
                {
                    viewModel.SelectedProvider = provider;
                }
            }
        }

        public void Show(string initialSearchText)
        {
            var viewModel = DataContext as SearchWindowViewModel;
            if (viewModel == null)
                return;

            viewModel.SearchText = initialSearchText;
            // Unlike the parameterless Show, this always selects the first provider and replaces
            // any earlier choice; with an empty list the selection stays null.
            viewModel.SelectedProvider = viewModel.SearchProviders.FirstOrDefault();
            Show();
            cbxSearchBox.Focus();
        }

        public new void Show()
        {
            var viewModel = DataContext as SearchWindowViewModel;
            if (viewModel == null)
                return;

            if (viewModel.SelectedProvider == null)
            {
                viewModel.SelectedProvider = viewModel.SearchProviders.FirstOrDefault();
            }
            base.Show();
            cbxSearchBox.Focus();
        }

        public void Show(ISearchProvider provider)
        {
            if (provider == null)
                throw new ArgumentNullException("provider");

            var viewModel = DataContext as SearchWindowViewModel;
            if (viewModel == null)
                return;

            // A missing provider is added first, then selected whatever was selected before.
            if (!viewModel.SearchProviders.Contains(provider))
            {
                viewModel.SearchProviders.Add(provider);
            }

            viewModel.SelectedProvider = provider;
            base.Show();
            cbxSearchBox.Focus();
        }
        protected override void OnClosed(EventArgs e)
        {
            // Disposal follows base.OnClosed, so Closed handlers, such as the one clearing
            // SearchComponent's window field, run before it.
            base.OnClosed(e);

            var viewModel = DataContext as SearchWindowViewModel;
            viewModel?.Dispose();
        }
        private void CloseClick(object sender, RoutedEventArgs e)
        {
            // The window closes first; focus then goes to the current editor, preferring a WPF
            // control and falling back to a Windows Forms control.
            Close();
            if (uiFramework != null)
            {
                var editor = uiFramework.CurrentEditor;
                if (editor != null)
                {
                    var editorControl = editor.Control as System.Windows.Controls.Control;
                    if (editorControl != null)
                    {
                        editorControl.Focus();
                        return;
                    }

                    var winForm = editor.Control as System.Windows.Forms.Control;
                    winForm?.Focus();
                }
            }
        }
        
        private void SearchWindowViewModelNoResultsFound(object sender, EventArgs e)
        {
            // This message box has no owner, while the starting-point box below is owned by this
            // window.
            MessageBox.Show(
                SearchWindowResources.noResultsFound, 
                SearchWindowResources.noResultsTitle,
                MessageBoxButton.OK,
                MessageBoxImage.Asterisk);
            Refocus();
        }

        private void SearchWindowViewModelStartingPointReached(object sender, EventArgs e)
        {
            MessageBox.Show(
                this,
                SearchWindowResources.startingPointReached,
                SearchWindowResources.startingPointReachedTitle,
                MessageBoxButton.OK,
                MessageBoxImage.Asterisk);
            Refocus();
        }

        /// <summary>
        /// Handle key down
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments</param>
        private void WindowKeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes through the guarded Close. Return runs the view model's search command
            // with the current text, but only when the command reports it can execute.
            if (e.Key == Key.Escape)
            {
                Close();
            }

            if (e.Key == Key.Return)
            {
                var viewModel = DataContext as SearchWindowViewModel;
                if (viewModel == null)
                    return;

                if (viewModel.SearchCommand.CanExecute(viewModel.SearchText))
                {
                    viewModel.SearchCommand.Execute(viewModel.SearchText);
                }
            }
        }

        // Move window via mouse when mouse held down on window
        private  void WindowMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the window be moved by pressing anywhere on it; DragMove works only while the
            // left mouse button is down.
            DragMove();
        }

    }
}
