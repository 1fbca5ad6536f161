/*
 * Holds the open find-usage result tabs and the selected one. Add wires each result's remove and
 * select callbacks back to this model, appends the result, and selects it. Remove and Select are
 * the targets of those callbacks.
 */
using System.Collections.ObjectModel;

using BelneVel.CoreUtil.Windows;

namespace BelneVel.Editors.Krl.FindUsage
{
    public class FindUsagesViewModel : NotifyPropertyChanged
    {
        private FindUsageResultViewModel selectedUsageModel;

        public FindUsagesViewModel()
        {
            UsageViewModels = new ObservableCollection<FindUsageResultViewModel>();
        }

        public FindUsageResultViewModel SelectedUsageModel
        {
            get => selectedUsageModel;
            set
            {
                selectedUsageModel = value;
                FirePropertyChanged(() => SelectedUsageModel);
            }
        }

        public override string ToString()
        {
            return "test";
        }

        public ObservableCollection<FindUsageResultViewModel> UsageViewModels
        {
            get;
            set;
        }

        public void Add(FindUsageResultViewModel usageViewModel)
        {
            // After this assignment the result's close command becomes executable.
            usageViewModel.RemoveYourselfe = Remove;
            usageViewModel.SelectYourselfe = Select;
            UsageViewModels.Add(usageViewModel);
            // The newest result always becomes the selected tab.
            SelectedUsageModel = usageViewModel;
        }

        public void Remove(FindUsageResultViewModel model)
        {
            // SelectedUsageModel is left as it is, so it can still point at the result that was
            // just removed.
            UsageViewModels.Remove(model);
        }

        public void Select(FindUsageResultViewModel model)
        {
            // Models that are not in the list are ignored, so selection only ever points at a
            // listed result.
            if (UsageViewModels.Contains(model))
            {
                SelectedUsageModel = model;
            }
        }
    }
}
