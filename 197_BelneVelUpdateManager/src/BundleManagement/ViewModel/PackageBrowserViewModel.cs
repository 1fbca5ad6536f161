/*
 * Loads packages from the registered package providers into AvailablePackages and exposes them as
 * a filtered, name-sorted view for a package browser. Setting ChosenProvider starts a refresh
 * through a PropertyChanged handler, and this includes the first assignment in the constructor;
 * RefreshCommand starts one directly. A one-slot semaphore runs refreshes one at a time, each new
 * refresh cancels the running one, and at most one further refresh waits. Package lookup runs on
 * the thread pool, while changes to AvailablePackages are posted to the UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows;
using BelneVel.Update.UiBase;
using IDispatcher = BelneVel.Update.UiBase.IDispatcher;
using BelneVel.UpdateManager.BundleManagement.Model;
using BelneVel.UpdateManager.Contracts;

namespace BelneVel.UpdateManager.BundleManagement.ViewModel
{
    public class PackageBrowserViewModel : NotifyPropertyChanged, IDisposable
    {
        private readonly SemaphoreSlim availablePackagesSemaphore = new SemaphoreSlim(1, 1);
        private readonly string allOption;
        private readonly IOptionsOpener optionsPageOpener;
        private readonly IEnumerable<IPackageProvider> packageProviderCache;
        private readonly object refreshLock = new object();
        private readonly IDispatcher uiThreadDispatcher;
        private CancellationTokenSource cancellationTokenSource;
        private string chosenProvider;
        private string filterText;
        private int numberOfRefreshesRequired;
        private ICommand openOptionsPageCommand;
        private ICommand refreshCommand;
        private bool refreshIsInProgress;

        public PackageBrowserViewModel([NotNull] IPackageProviderContainer packageProviderContainer, [NotNull] IDispatcher uiThreadDispatcher, [NotNull] IOptionsOpener optionsPageOpener)
        {
            if (packageProviderContainer == null) throw new ArgumentNullException(nameof(packageProviderContainer));

            allOption = CommonResources.All_Option;

            this.uiThreadDispatcher = uiThreadDispatcher ?? throw new ArgumentNullException(nameof(uiThreadDispatcher));
            this.optionsPageOpener = optionsPageOpener ?? throw new ArgumentNullException(nameof(optionsPageOpener));

            AvailablePackages = new ObservableCollection<PackageViewModel>();
            SelectedAvailablePackages = new ObservableCollection<PackageViewModel>();
            // The handler is attached before ChosenProvider is set at the end of the constructor,
            // so that assignment triggers the first load.
            PropertyChanged += OnSelectedProviderChanged;

            PackageProviderDisplayNames = new List<string>();
            FilterText = string.Empty;

            // Providers are read once into a list; later refreshes and the display-name list use
            // this snapshot.
            packageProviderCache = packageProviderContainer.GetPackageProviders().ToList();

            // The all option comes first, followed by each provider's display name in provider
            // order.
            PackageProviderDisplayNames.Add(allOption);
            packageProviderCache.ForEach(x => PackageProviderDisplayNames.Add(x.DisplayName));

            ChosenProvider = BundleManagerResources.BundleManager_View_ActiveProfile;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public ObservableCollection<PackageViewModel> AvailablePackages { get; }

        [ExcludeFromCodeCoverage]
        public string ChosenProvider
        {
            get { return chosenProvider; }

            set
            {
                if (value == chosenProvider)
                {
                    return;
                }

                chosenProvider = value;

                FirePropertyChanged();
            }
        }

        public ICollectionView FilteredAvailablePackages => GetFilteredAvailablePackages();

        public string FilterText
        {
            get { return filterText; }

            set
            {
                filterText = value;
                FirePropertyChanged();
                // Refreshing the default view re-runs PackageFilterer on every item with the new
                // text.
                CollectionViewSource.GetDefaultView(AvailablePackages).Refresh();
            }
        }

        public ICommand OpenOptionsPageCommand
        {
            get { return openOptionsPageCommand ?? (openOptionsPageCommand = new RelayCommand(x => optionsPageOpener.OpenOptionsPage())); }
        }

        public IList<string> PackageProviderDisplayNames { get; }

        public ICommand RefreshCommand
        {
            get { return refreshCommand ?? (refreshCommand = new RelayCommand(async x => await GetAvailablePackages().ConfigureAwait(false))); }
        }

        [ExcludeFromCodeCoverage]
        public bool RefreshIsInProgress
        {
            get { return refreshIsInProgress; }

            set
            {
                refreshIsInProgress = value;
                FirePropertyChanged();
            }
        }

        public ObservableCollection<PackageViewModel> SelectedAvailablePackages { get; }

        /// <param name="disposing">true if called from Dispose, false if called from finalizer.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                availablePackagesSemaphore?.Dispose();
            }
        }

        private async Task GetAvailablePackages()
        {
            lock (refreshLock)
            {
                // The counter tracks one running refresh plus one waiting refresh. With both
                // present, a third request returns at once, because the waiting one will read the
                // latest ChosenProvider when it runs.
                if (numberOfRefreshesRequired == 2)
                {
                    return;
                }

                numberOfRefreshesRequired += 1;
            }

            try
            {
                // Cancelling before waiting lets the refresh that holds the semaphore stop at its
                // next check and free the slot sooner.
                cancellationTokenSource?.Cancel();

                await availablePackagesSemaphore.WaitAsync().ConfigureAwait(false);

                // A new source is created only after the semaphore is acquired, so the cancel
                // above reaches the refresh that was running rather than this one.
                cancellationTokenSource = new CancellationTokenSource();

                RefreshIsInProgress = true;
                // Clearing is posted to the UI thread because the collection is bound there; after
                // ConfigureAwait(false) this code may be running on a pool thread.
                uiThreadDispatcher.BeginInvoke(new Action(() => AvailablePackages.Clear()));

                foreach (var provider in packageProviderCache)
                {
                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        return;
                    }

                    // A provider is used when the all option is chosen or when its display name
                    // matches exactly. The initial active-profile text therefore matches only a
                    // provider with that display name.
                    if (ChosenProvider == allOption || provider.DisplayName == ChosenProvider)
                    {
                        await AddAvailablePackages(provider).ConfigureAwait(false);
                    }
                }
            }
            finally
            {
                // This runs on every path after the counter was raised, including the cancellation
                // returns, so the progress flag, counter and semaphore are reset for the next
                // request.
                RefreshIsInProgress = false;
                lock (refreshLock)
                {
                    numberOfRefreshesRequired -= 1;
                }
                availablePackagesSemaphore.Release();
            }
        }

        private Task AddAvailablePackages(IPackageProvider provider)
        {
            return Task.Run(() =>
            {
                // Provider enumeration runs on a pool thread with the current token; a null result
                // is treated as no packages.
                foreach (var package in provider.GetPackages(cancellationTokenSource.Token) ?? Enumerable.Empty<IPackage>())
                {
                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        return;
                    }

                    // Each package is wrapped, tagged with the provider's display name, and added
                    // on the UI thread.
                    uiThreadDispatcher.BeginInvoke(new Action(() => AvailablePackages.Add(new PackageViewModel(package, provider.DisplayName))));
                }
            }, cancellationTokenSource.Token);
        }

        private ICollectionView GetFilteredAvailablePackages()
        {
            var view = CollectionViewSource.GetDefaultView(AvailablePackages);
            view.Filter = PackageFilterer;
            view.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            return view;
        }

        private async void OnSelectedProviderChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ChosenProvider))
            {
                await GetAvailablePackages().ConfigureAwait(false);
            }
        }

        private bool PackageFilterer([NotNull] object obj)
        {
            // Matching is a case-insensitive substring test on the package name. An empty filter
            // text matches every package, and items that are not packages are hidden.
            return obj is PackageViewModel package && package.Name.ToLowerInvariant().Contains(filterText.ToLowerInvariant());
        }
    }
}
