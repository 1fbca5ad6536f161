/*
 * Supplies a searchable, filtered list of kinematic machines taken from a named catalog. The list
 * is loaded lazily from the "Robots" catalog on first use. ChangeRobotCatalog swaps its contents
 * for another catalog. A ListCollectionView over the same list instance filters entries by
 * DisplayName against SearchText.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Syritia.Components;
using Syritia.ObjectStore.Model;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Windows;
using Syritia.ObjectStore;
using BelneVel.Online;
using IContainer = BelneVel.CoreUtil.DependencyInjection.IContainer;

namespace BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.ViewModels
{
    public class RobotExchangeCatalogViewModel : NotifyPropertyChanged
    {
        #region Fields

        private readonly ICatalogService catalogService;
        private readonly IMachineCatalogService machineCatalogService;

        private ICollectionView collectionView;
        /// <summary>
        /// The collection view wraps this exact list, so it must be changed in place and never
        /// replaced.
        /// </summary>
        private List<IKinematicMachineReference> kinematicMachines;
        private string robotExchangeFilterItem;
        private string searchText;

        #endregion Fields

        #region Construction

        public RobotExchangeCatalogViewModel(IContainer container)
        {
            catalogService = container.Resolve<ICatalogService>();
            machineCatalogService = container.Resolve<IMachineCatalogService>();
        }

        #endregion Construction

        #region Public

        /// <summary>
        /// Reading KinematicMachines first may trigger the lazy "Robots" load, and that list is
        /// then cleared. Clearing and refilling in place keeps the collection view bound to the
        /// same list.
        /// </summary>
        public void ChangeRobotCatalog(string robotCatalogIdentifier)
        {
            KinematicMachines.Clear();
            IEnumerable<IKinematicMachineReference> kinematicMachineReferences = GetKinematicMachinesFromCatalog(robotCatalogIdentifier);

            KinematicMachines.AddRange(kinematicMachineReferences);

            // A List raises no change events, so the view only shows the new catalog after an
            // explicit Refresh.
            CollectionView.Refresh();
        }

        #endregion Public

        #region Properties

        public ICollectionView CollectionView
        {
            get
            {
                return collectionView ?? (collectionView = GetCollectionView());
            }
        }

        /// <summary>
        /// Gets or sets the online devices.
        /// </summary>
        /// <value>
        /// The online devices.
        /// </value>
        public IOnlineDevices OnlineDevices { get; set; }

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
                FirePropertyChanged(() => SearchText);
                // Refresh re-evaluates FilterCallback for every machine using the new text.
                CollectionView.Refresh();
            }
        }

        #endregion Properties

        #region Non-Public

        /// <summary>
        /// Keeps a machine when SearchText is empty or occurs in its DisplayName, ignoring case.
        /// For example, "kr 16" matches "KR 16 R1610". Any item that is not a machine reference
        /// throws.
        /// </summary>
        private bool FilterCallback(object obj)
        {
            var machine = obj as IKinematicMachineReference;

            if (machine == null)
            {
                throw new ArgumentNullException("obj");
            }

            return string.IsNullOrEmpty(SearchText) || machine.DisplayName.ToLower().Contains(SearchText.ToLower());
        }

        private ICollectionView GetCollectionView()
        {
            // Reading KinematicMachines here triggers the initial "Robots" catalog load when the
            // view is first requested.
            var collectionView = new ListCollectionView(KinematicMachines) {Filter = FilterCallback};

            return collectionView;
        }

        private List<IKinematicMachineReference> KinematicMachines
        {
            get
            {
                // Loaded once. Later catalog changes go through ChangeRobotCatalog, which edits
                // this list rather than replacing it.
                if (kinematicMachines != null)
                {
                    return kinematicMachines;
                }

                IEnumerable<IKinematicMachineReference> kinematicMachineReferences = GetKinematicMachinesFromCatalog("Robots");

                kinematicMachines = new List<IKinematicMachineReference>(kinematicMachineReferences);

                return kinematicMachines;
            }
        }

        private IEnumerable<IKinematicMachineReference> GetKinematicMachinesFromCatalog(string robotCatalogName)
        {
            // The catalog is resolved by name, and its machines come from a handler the machine
            // catalog service provides for that catalog.
            ICatalog catalog = catalogService.GetCatalog(robotCatalogName);

            return machineCatalogService.GetMachinesCatalogHandler(catalog).GetMachines();
        }

        #endregion Non-Public
    }
}
