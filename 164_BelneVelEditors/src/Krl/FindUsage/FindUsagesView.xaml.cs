/*
 * Code-behind of the find-usages panel, which holds the result tabs. The constructor sets a new
 * FindUsagesViewModel as the DataContext. On double-click, the handler opens the selected usage of
 * the selected result tab in the editor. It checks each link of that chain and stops quietly if
 * any link is missing. Files that cannot be opened are reported in a message box instead of
 * throwing.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Properties;

namespace BelneVel.Editors.Krl.FindUsage
{
    /// <summary>
    /// Interaction logic for FindUsagesView.xaml
    /// </summary>
    public partial class FindUsagesView : UserControl
    {
        /// <summary>
        /// Chains to the main constructor with no environment, so double-click navigation later
        /// does nothing.
        /// </summary>
        public FindUsagesView()
            : this(null)
        {
        }

        public FindUsagesView(IEditorEnvironment environment)
        {
            Environment = environment;
            InitializeComponent();
            // Assigned after InitializeComponent, so any DataContext set in the markup is replaced
            // by this model.
            DataContext = new FindUsagesViewModel();
        }

        public IEditorEnvironment Environment
        {
            get;
            private set;
        }

        public TabControl TabControl
        {
            get
            {
                return tab;
            }
        }

        public FindUsagesViewModel Model
        {
            get
            {
                // Null if the DataContext has been replaced with something other than a
                // FindUsagesViewModel.
                return DataContext as FindUsagesViewModel;
            }
        }

        public void OnMouseDoubleClick(object sender, EventArgs e)
        {
            if (Model != null)
            {
                // The result tab currently selected in the panel. Null when no tab is selected.
                FindUsageResultViewModel findUsageResultViewModel = Model.SelectedUsageModel;
                if (findUsageResultViewModel == null)
                {
                    return;
                }

                IUsage usageViewModel = findUsageResultViewModel.SelectedUsage;
                if (usageViewModel == null)
                {
                    return;
                }

                // Without an environment, nothing is opened and nothing is reported.
                if (Environment != null)
                {
                    var navigationInfo = new NavigationInfo(usageViewModel.Line, usageViewModel.Column, usageViewModel.Length);
                    try
                    {
                        Environment.Open(usageViewModel.Path, navigationInfo);
                    }
                    catch (DocumentOpenFailedException)
                    {
                        // The failure is shown as an info message with the user-friendly file
                        // name, and the exception is swallowed.
                        var userfriendlyName = PathFormatter.GetUserfriendlyName(usageViewModel.Path);
                        Environment.GetMessageBox().Show(string.Format(Properties.Resources.FileCouldNotBeRead, userfriendlyName), Properties.Resources.FileCouldNotBeReadShort, MessageType.Info);
                    }
                }
            }
        }
    }
}
