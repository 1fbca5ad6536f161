/*
 * Shows find-usage results as a list of result view models and, on double-click, jumps the text
 * editor to the usage chosen in the selected result. The view model owns that list and the current
 * selection. Each added result gets callbacks to remove or select itself, and adding a result
 * makes it the selection. The view builds a jump target from the chosen usage's path, line, column
 * and length and passes it to the UI framework.
 */
using System;
using System.Windows.Controls;
using Syritia.UIFramework;
using BelneVel.AtomsServices.Interfaces.TextEditor;
using BelneVel.CoreUtil.Windows;
using BelneVel.Editors.Krl.FindUsage;


namespace BelneVel.EditorsAdapter.FindUsages
{
    /// <summary>
    /// Interaction logic for TabedUsagesView.xaml
    /// </summary>
    public partial class TabedUsagesView : UserControl
    {
        /// <summary>
        /// Used only by OnMouseDoubleClick; if it is null, the jump there throws.
        /// </summary>
        private readonly IUIFramework2 uiFramework2;

        public TabedUsagesView(IUIFramework2 uiFramework2)
        {
            this.uiFramework2 = uiFramework2;
            InitializeComponent();
           // Model and the double-click handler both read the view model back through DataContext,
           // so any other DataContext type makes them see null.
           DataContext = new TabedUsagesViewModel();
        }

        public TabedUsagesViewModel Model
        {
            get { return DataContext as TabedUsagesViewModel; }
        }

        /// <summary>
        /// Does nothing when no result is selected, or when the selected result has no chosen
        /// usage.
        /// </summary>
        public void OnMouseDoubleClick(object sender, EventArgs e)
        {
            var model = DataContext as TabedUsagesViewModel;
            if (model != null)
            {
                var usageModel = model.SelectedUsageModel;
                if (usageModel == null)
                    return;
                var selectedUsage = usageModel.SelectedUsage;
                if (selectedUsage == null)
                    return;

                var jumpUri = new TextEditorJumpUri(selectedUsage.Path, selectedUsage.Line, selectedUsage.Column, selectedUsage.Length);
                uiFramework2.Jump(jumpUri, null);
            }
        }
    }

    public class TabedUsagesViewModel : NotifyPropertyChanged
    {
        private FindUsageResultViewModel selectedUsageModel;

        public TabedUsagesViewModel()
        {
            UsageViewModels = new System.Collections.ObjectModel.ObservableCollection<FindUsageResultViewModel>();
        }

        public FindUsageResultViewModel SelectedUsageModel
        {
            get { return selectedUsageModel; }
            set
            {
                selectedUsageModel = value;
                // Notifies on every set, even when the same result is assigned again.
                FirePropertyChanged(() => SelectedUsageModel);
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<FindUsageResultViewModel> UsageViewModels { get; set; }

        public void Add(FindUsageResultViewModel usageViewModel)
        {
            // These delegates let a result act on this list. Select ignores a result that is no
            // longer in UsageViewModels, for example one already removed.
            usageViewModel.RemoveYourselfe = Remove;
            usageViewModel.SelectYourselfe = Select;
            UsageViewModels.Add(usageViewModel);
            SelectedUsageModel = usageViewModel;
        }

        public void Remove(FindUsageResultViewModel model)
        {
            // SelectedUsageModel is left unchanged, even when the removed result is the selected
            // one.
            UsageViewModels.Remove(model);
        }

        public void Select(FindUsageResultViewModel model)
        {
            if (UsageViewModels.Contains(model))
            {
                SelectedUsageModel = model;
            }
        }
    }
}
