/*
 * Builds the list of controllers offered for a robot exchange and filters it by free-text search.
 * If the exchange service has configured target addresses, each one is probed in parallel.
 * Otherwise it waits for the online device watcher and takes its devices. In both cases a device
 * is kept only when one of its projects' names contains the template project name. Probing runs on
 * a BackgroundWorker. On completion, the UI-bound collection view is refreshed and
 * RefreshCompleted reports the reached, unreachable and invalid addresses. CollectionView must be
 * read before RefreshItems, because the underlying list is created there.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Forms;
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Controls.Wizard.Contracts;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Windows;
using BelneVel.Online;
using BelneVel.OnlineServicesFacade;
using BelneVel.RuntimeTools.RobotExchange.Interfaces;
using BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.View;
using IContainer = BelneVel.CoreUtil.DependencyInjection.IContainer;

namespace BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.ViewModels
{
    using System.Net.NetworkInformation;

    [ViewType(typeof(ControllerSelectionView))]
    public class ControllerSelectionListViewModel:NotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Worker that runs RefreshControllers off the calling thread. Its completion handler
        /// publishes the results.
        /// </summary>
        private readonly BackgroundWorker backgroundWorkerRefresh;
        private readonly IRobotExchangeTemplateService exchangeService;
        private ICollectionView collectionView;
        /// <summary>
        /// Plain List wrapped by the collection view. It raises no change events, so every change
        /// must be followed by CollectionView.Refresh().
        /// </summary>
        private List<ControllerSelectionListItemViewModel> deviceObservableCollection;
        private bool disposed;
        /// <summary>
        /// True from the start of RefreshItems until the worker completes; CanRefreshItems uses it
        /// to block overlapping refreshes.
        /// </summary>
        private bool isProbing;
        private string robotExchangeFilterItem;
        private string searchText;
        /// <summary>
        /// Cached result of splitting SearchText on spaces; FilterCallback reads it for every item.
        /// </summary>
        private string[] searchTexts;
        /// <summary>
        /// Configured addresses whose device had a matching template project; only
        /// GetConfiguredDevices replaces these three queues.
        /// </summary>
        private ConcurrentQueue<FullDeviceInfo> reachedQueue = new ConcurrentQueue<FullDeviceInfo>();
        /// <summary>
        /// Configured addresses whose probe threw any exception.
        /// </summary>
        private ConcurrentQueue<string> unreachedQueue = new ConcurrentQueue<string>();
        /// <summary>
        /// Configured addresses that answered but had no project whose name contains the template
        /// name.
        /// </summary>
        private ConcurrentQueue<string> invalidTargetQueue = new ConcurrentQueue<string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerSelectionListViewModel"/> class.
        /// </summary>
        public ControllerSelectionListViewModel(IContainer container, [NotNull] IRobotExchangeTemplateService exchangeService)
        {
            if (exchangeService == null)
            {
                throw new ArgumentNullException("exchangeService");
            }

            this.exchangeService = exchangeService;
            // The online device source is resolved from the container once, at construction time.
            OnlineDevices = container.Resolve<IOnlineDevices>();
            
            // The worker supports cancellation, but DoWork checks CancellationPending only once,
            // before the refresh starts.
            backgroundWorkerRefresh = new BackgroundWorker {WorkerReportsProgress = true, WorkerSupportsCancellation = true};
            backgroundWorkerRefresh.DoWork += BackgroundWorkerRefreshDoWork;
            backgroundWorkerRefresh.RunWorkerCompleted += BackgroundWorkerRefreshRunWorkerCompleted;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="ControllerSelectionListViewModel"/> class.
        /// </summary>
        ~ControllerSelectionListViewModel()
        {
            // When called from the finalizer, Dispose(false) only sets the disposed flag, without
            // detaching the worker handlers.
            Dispose(false);
        }

        /// <summary>
        /// Releases the background worker handlers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// @copydoc BelneVel::Dtms::Sercos::ViewModel::ProjectSelectionListViewModel::CollectionView
        public ICollectionView CollectionView
        {
            get
            {
                // Created on first read; that first read also creates deviceObservableCollection.
                return collectionView ?? (collectionView = GetCollectionView());
            }
        }

        public bool IsProbing
        {
            get
            {
                return isProbing;
            }
            set
            {
                if (isProbing == value)
                {
                    return;
                }
                isProbing = value;
                FirePropertyChanged(() => IsProbing);
            }
        }

        /// <summary>
        /// @copydoc BelneVel::RuntimeTools::RobotExchangeWizard::ViewModels::ControllerSelectionViewModel::OnlineDevices
        /// </summary>
        public IOnlineDevices OnlineDevices { get; set; }

        public event RefreshTargetsEventHandler RefreshCompleted;

        /// <summary>
        /// Called when refresh has been completed.
        /// </summary>
        private void OnRefreshCompleted()
        {
            if (RefreshCompleted != null)
            {
                // The event arguments carry three lists: the base addresses of the listed devices,
                // plus snapshots of the unreachable and invalid queues. After an online-device
                // refresh, the two queues still hold whatever the last configured-target run left
                // in them.
                RefreshCompleted(this, new RefreshTargetsEventArgs(deviceObservableCollection.Select(x=>x.FullDeviceInfo.BaseAddress).ToList(), unreachedQueue.ToList(), invalidTargetQueue.ToList()));
            }
        }

        /// <summary>
        /// @copydoc BelneVel::RuntimeTools::RobotExchangeWizard::ViewModels::ControllerSelectionViewModel::RobotExchangeFilterItem
        /// </summary>
        public string RobotExchangeFilterItem
        {
            get
            {
                return robotExchangeFilterItem;
            }
            set
            {
                if (robotExchangeFilterItem == value)
                {
                    return;
                }
                robotExchangeFilterItem = value;
                FirePropertyChanged(() => RobotExchangeFilterItem);
            }
        }

        /// @copydoc BelneVel::RuntimeTools::RobotExchangeWizard::ViewModels::ControllerSelectionViewModel::SearchText
        public string SearchText
        {
            get
            {
                return searchText;
            }
            set
            {
                if (searchText == value)
                {
                    return;
                }
                searchText = value;
                // Splitting on single spaces means "krc4 hall" becomes ["krc4", "hall"]. A double
                // space yields an empty entry, which FilterCallback skips.
                searchTexts = searchText.Split(' ');
                FirePropertyChanged(() => SearchText);
                // Refresh re-runs FilterCallback over every item so the new text takes effect at
                // once.
                CollectionView.Refresh();
            }
        }

        /// @copydoc BelneVel::Dtms::Sercos::ViewModel::ProjectSelectionListViewModel::RefreshItems()
        public void RefreshItems()
        {
            // IsProbing is set first so CanRefreshItems turns false before the worker starts. The
            // list is cleared and the view refreshed so that old entries vanish while probing
            // runs.
            IsProbing = true;
            deviceObservableCollection.Clear();
            CollectionView.Refresh();
            // RunWorkerAsync throws if the worker is still busy; CanRefreshItems is the guard
            // against that.
            backgroundWorkerRefresh.RunWorkerAsync();
        }

        public bool CanRefreshItems()
        {
            return !isProbing; // only allow refresh call if not currently probing
        }

        /// <summary>
        /// Refreshes the controllers.
        /// </summary>
        private void RefreshControllers()
        {
            // If the exchange service has any configured targets, only those addresses are probed.
            // Otherwise the code falls back to discovery of online devices.
            bool targetsAvaible = exchangeService.Targets.Any();

            deviceObservableCollection.Clear();

            if (targetsAvaible)
            {
                GetConfiguredDevices(exchangeService.Targets);
            }
            else
            {
                // Runs on the worker thread: the watcher is restarted, then polled every 100 ms
                // until it stops probing. There is no timeout, so a watcher that never finishes
                // keeps the worker busy.
                OnlineDevices.AllDeviceWatcher.Reset();
                while (OnlineDevices.AllDeviceWatcher.IsProbing)
                {
                  Thread.Sleep(100);
                }

                // GetOnlineDevices appends to and returns the same list instance, so the
                // collection view stays bound to the list it wraps.
                deviceObservableCollection = GetOnlineDevices();
            }
        }

        #region Methods

        /// <summary>
        /// Background Worker to refresh the controller information in the view
        /// </summary>
        private void BackgroundWorkerRefreshDoWork(object sender, DoWorkEventArgs e)
        {
            var bw = sender as BackgroundWorker;

            // Return if instance is null
            if (bw == null)
            {
                return;
            }

            // Cancel and return if background worker work has been cancelled
            if (bw.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            // Probing fills deviceObservableCollection on the worker thread. The UI view is only
            // refreshed later, in the completion handler.
            RefreshControllers();
        }

        /// <summary>
        /// Method which is called when the background worker is finished.
        /// </summary>
        private void BackgroundWorkerRefreshRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var bw = sender as BackgroundWorker;

            // If worker not defined exit
            if (bw == null)
            {
                return;
            }

            // Enable GUI Elements for user interaction.
            if (bw.IsBusy)
            {
                return;
            }

            // Order matters: probing is cleared, then the view shows the filled list, listeners
            // get the results, and command CanExecute states are re-queried so a refresh command
            // re-enables.
            IsProbing = false;
            CollectionView.Refresh();
            OnRefreshCompleted();
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Cleanup the background worker
        /// </summary>
        private void Cleanup()
        {
            // Detaching both handlers means a late worker callback no longer reaches this
            // instance.
            backgroundWorkerRefresh.DoWork -= BackgroundWorkerRefreshDoWork;
            backgroundWorkerRefresh.RunWorkerCompleted -= BackgroundWorkerRefreshRunWorkerCompleted;
        }

        /// <summary>
        /// Repeated calls do nothing after the first. Only an explicit Dispose detaches the
        /// handlers.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                Cleanup();
            }

            disposed = true;
        }

        /// <summary>
        /// An item passes only if every non-empty search word occurs in at least one of the listed
        /// string properties of its device info. The match is a case-insensitive substring test.
        /// Example: "krc4 hall" keeps a device with Type "KRC4" and CellName "Hall2". It drops one
        /// whose properties never contain "hall". Objects that are not list item view models always
        /// pass.
        /// </summary>
        private bool FilterCallback(object obj)
        {
            if (string.IsNullOrEmpty(SearchText))
            {
                return true;
            }

            var deviceControllerTargetViewModel = obj as ControllerSelectionListItemViewModel;
            bool result = true;

            if (deviceControllerTargetViewModel != null)
            {
                // multiple search words were entered pattern 1 pattern2 rho -> split into 3 patterns
                foreach (var pattern in searchTexts)
                {
                    var found = false;
                    if (!string.IsNullOrEmpty(pattern))
                    {
                        var info = deviceControllerTargetViewModel.FullDeviceInfo;

                        // Properties are read by reflection for each item and each word.
                        // Non-string or empty values are skipped, because the "as string" cast
                        // gives null for them.
                        foreach (var prop in info.GetType().GetProperties().ToList())
                        {
                            var proptValue = prop.GetValue(info, null) as string;

                            if (!string.IsNullOrEmpty(proptValue))
                            {
                                // The case labels act as a whitelist: listed property names fall
                                // through to the comparison, and `continue` skips every other
                                // property.
                                switch (prop.Name)
                                {
                                    case "RoboterType":
                                    case "BaseAddress":
                                    case "FirmwareVersion":
                                    case "CellName":
                                    case "HostName":
                                    case "Type":
                                    case "CurrentProjectName":
                                    case "Serialnumber":
                                        break;
                                    default:
                                        continue;
                                }

                                // The property value is trimmed and lowercased, and the pattern is
                                // lowercased, so "Cell" matches " CELL1 ".
                                if (proptValue.Trim().ToLower().Contains(pattern.ToLower()))
                                {
                                    found = true;
                                }
                            }
                        }

                        // AND-ing across words means a single word with no hit rejects the item.
                        result &= found;
                    }
                }
            }

            return result;
        }

        private ICollectionView GetCollectionView()
        {
            // The backing list is created here, so it exists only once CollectionView has been
            // read.
            deviceObservableCollection = new List<ControllerSelectionListItemViewModel>();

            // Ordering comes from DeviceControllerSort, and filtering from FilterCallback on each
            // refresh.
            var collectionView = new ListCollectionView(deviceObservableCollection) {
                Filter = FilterCallback,
                SortDescriptions = {
                    new SortDescription("CellName", ListSortDirection.Ascending)
                },
                CustomSort = new DeviceControllerSort()
            };

            collectionView.Refresh();

            return collectionView;
        }

        private void GetConfiguredDevices(IList<string> addresses)
        {
            // The queues are recreated for each run, so the results reported in RefreshCompleted
            // describe only this probe.
            reachedQueue = new ConcurrentQueue<FullDeviceInfo>();
            unreachedQueue=new ConcurrentQueue<string>();
            invalidTargetQueue = new ConcurrentQueue<string>();

            // Addresses are probed concurrently, which is why results go into concurrent queues.
            // Their order follows completion, not the input list.
            Parallel.ForEach(
                addresses,
                address =>
                {
                    try
                    {
                        DeviceInfoFacade deviceInfoFacade = new DeviceInfoFacade(new DeviceInfo { BaseAddress = address});

                        // A target counts as valid only if some project name contains the template
                        // name. Device info is fetched by a second call after that check.
                        if (deviceInfoFacade.GetProjects().Projects.Any(x => x.Name.Contains(exchangeService.RobotExchangeProjectTemplateName)))
                        {
                            reachedQueue.Enqueue(deviceInfoFacade.GetDeviceInfo());
                        }
                        else
                        {
                            invalidTargetQueue.Enqueue(address);
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure, in either the project query or the device-info query, marks
                        // the address unreachable.
                        unreachedQueue.Enqueue(address);
                    }
                });

            // Items are added only after the parallel loop has ended, so the non-thread-safe List
            // is written from one thread.
            foreach (var fullDeviceInfo in reachedQueue)
            {
                deviceObservableCollection.Add(new ControllerSelectionListItemViewModel(fullDeviceInfo));
            }
        }

        private List<ControllerSelectionListItemViewModel> GetOnlineDevices()
        {
            if (deviceObservableCollection == null)
            {
                deviceObservableCollection = new List<ControllerSelectionListItemViewModel>();
            }

            // The group facade is built from a snapshot of the watcher's current online devices
            // and disposed after the query.
            using (DeviceInfoGroupFacade deviceInfoGroupFacade = new DeviceInfoGroupFacade(OnlineDevices.AllDeviceWatcher.GetOnlineDevices().ToList()))
            {
                // Keeps only devices with at least one project whose name contains the template
                // name.
                foreach (var fullDeviceInfo in deviceInfoGroupFacade.GetProjects().Where(y => y.Projects.Any(x => x.Name.Contains(exchangeService.RobotExchangeProjectTemplateName))).Select(c => c.Device))
                {
                    deviceObservableCollection.Add(new ControllerSelectionListItemViewModel(fullDeviceInfo));
                }
            }

            return deviceObservableCollection;
        }

        #endregion Methods
    }
}
