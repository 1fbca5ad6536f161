/*
 * Drives a find/replace dialog by asking the selected search provider for the first hit at or
 * after a stored offset and showing it. The offset of the first hit in a round is kept, so a later
 * hit at that same offset, or a miss after earlier hits, ends the round with StartingPointReached.
 * A miss with no earlier hit raises NoResultsFound. Changing the provider or the search text
 * resets both offsets, so the next search starts at offset 0. In replace mode, each shown hit is
 * marked for replacement before it is shown.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Syritia.UIFramework;
using BelneVel.AtomsServices.Interfaces.Search;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.Search
{
    /// <summary>
    /// View model of the find/replace dialog. Each "Find Next" shows the next hit of the selected provider,
    /// starting after the previous hit; when the search comes back to its first hit, StartingPointReached
    /// is raised and the search starts over.
    /// </summary>
    public class SearchWindowViewModel : NotifyPropertyChanged, IDisposable
    {
        private readonly IUIFramework2 uiFramework;
        private ICommand searchCommand;
        private ISearchProvider selectedProvider;
        private string searchText;
        private string replaceText;
        private bool replaceMode;
        /// <summary>
        /// Offset handed to the provider on the next search: 0 at the start of a round, otherwise
        /// one past the last shown hit.
        /// </summary>
        private int nextOffset;
        /// <summary>
        /// Offset of the first hit of the running round, or null while no round is running; used to
        /// find out when the search has come back to its start.
        /// </summary>
        private int? firstHitOffset;

        public SearchWindowViewModel(IUIFramework2 uiFramework)
        {
            this.uiFramework = uiFramework;
            SearchProviders = new ObservableCollection<ISearchProvider>();
        }

        public event EventHandler NoResultsFound;

        public event EventHandler StartingPointReached;

        public Action Refocus { get; set; }

        public ObservableCollection<ISearchProvider> SearchProviders { get; private set; }

        public ISearchProvider SelectedProvider
        {
            get { return selectedProvider; }
            set
            {
                if (selectedProvider == value)
                    return;

                selectedProvider = value;
                // A new provider has its own offsets, so the position of the old round is dropped.
                InvalidateSearch();
                FirePropertyChanged(() => SelectedProvider);
            }
        }

        public string SearchText
        {
            get { return searchText; }
            set
            {
                if (searchText == value)
                    return;

                searchText = value;
                InvalidateSearch();
                FirePropertyChanged(() => SearchText);
            }
        }

        public string ReplaceText
        {
            get { return replaceText; }
            set
            {
                replaceText = value;
                FirePropertyChanged(() => ReplaceText);
            }
        }

        public bool ReplaceMode
        {
            get { return replaceMode; }
            set
            {
                replaceMode = value;
                FirePropertyChanged(() => ReplaceMode);
            }
        }

        /// <summary>
        /// Finds the next hit; the parameter is the text to search for.
        /// </summary>
        public ICommand SearchCommand
        {
            // Created on first access and reused, so bindings always see the same command
            // instance.
            get { return searchCommand ?? (searchCommand = new RelayCommand(Search, CanSearch)); }
        }

        /// <summary>
        /// Forgets the position of the running search, so the next search starts from the beginning.
        /// </summary>
        public void InvalidateSearch()
        {
            nextOffset = 0;
            firstHitOffset = null;
        }

        public void Dispose()
        {
            SearchProviders.Clear();
            selectedProvider = null;
            Refocus = null;
        }

        private bool CanSearch(object parameter)
        {
            var text = parameter as string;
            // False for a missing provider, for a parameter that is not a string, for empty text,
            // or when the provider rejects the text.
            return SelectedProvider != null && !string.IsNullOrEmpty(text) && SelectedProvider.CanSearch(text);
        }

        private void Search(object parameter)
        {
            var text = parameter as string;
            // Execute can be reached without a prior CanExecute, so the checks run again here.
            if (!CanSearch(text))
                return;

            var result = SelectedProvider.Search(text, nextOffset).FirstOrDefault();
            if (result == null)
            {
                // The handler is picked before the reset clears firstHitOffset: after at least one
                // hit a miss means the round is over, otherwise nothing matched at all.
                var handler = firstHitOffset.HasValue ? StartingPointReached : NoResultsFound;
                InvalidateSearch();
                handler?.Invoke(this, EventArgs.Empty);
                return;
            }

            // Example: the first hit is at offset 10, so nextOffset becomes 11; hits at 25 and 40
            // follow; if a later call returns offset 10 again, the round ends here.
            if (firstHitOffset == null)
            {
                firstHitOffset = result.Offset;
            }
            else if (result.Offset == firstHitOffset.Value)
            {
                InvalidateSearch();
                StartingPointReached?.Invoke(this, EventArgs.Empty);
                return;
            }

            nextOffset = result.Offset + 1;
            // Replacement is only requested when replace mode is on and the provider accepts the
            // pair; a null ReplaceText counts as empty text.
            if (ReplaceMode && SelectedProvider.CanReplace(text, ReplaceText ?? string.Empty))
            {
                result.ReplaceText = ReplaceText ?? string.Empty;
                result.Replace = true;
            }

            result.ShowResult();
            // Hands focus back to the dialog after the hit is shown, if a callback is set.
            Refocus?.Invoke();
        }
    }
}
