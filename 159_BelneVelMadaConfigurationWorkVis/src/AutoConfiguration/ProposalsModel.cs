/*
 * Turns a set of controller proposals into a selectable list for the auto-configuration dialog.
 * The constructor wraps each proposal in an item numbered per controller type, then selects the
 * best proposal and its controller type. Setting SelectedControllerType or ProposalFilter calls
 * RefreshFilter, which rebuilds FilteredControllerProposals for that type and text and reselects
 * the best remaining proposal. SelectedProposal is mirrored into SelectedProposals, which always
 * holds zero or one item. "Best" means the lowest ChangeEffort among robot-preferred packages, or
 * among all proposals if none is preferred.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.CoreUtil.Windows;
using Syritia.ObjectStore;
using BelneVel.Diff.ViewModels.Adapter;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Merge;
using BelneVel.MadaConfiguration.WorkVisual.Merge.Adapers;
using BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels;
using BelneVel.Controls;

namespace BelneVel.MadaConfiguration.WorkVisual.AutoConfiguration
{

    public class ProposalsModel : NotifyPropertyChanged
    {
        #region Fields
        
        private readonly ObservableCollection<ProposalControllerItem> controllerProposals;
        private readonly ObservableCollection<ProposalControllerItem> selectedProposals;
        /// <summary>
        /// Filled on first read of SelectableControllerTypes and kept from then on.
        /// </summary>
        private IList<IDeviceController> selectableControllerTypes;
        private IDeviceController selectedControllerType;
        private readonly ObservableCollection<ProposalControllerItem> filteredControllerProposals;
        private string proposalFilter;
        private ProposalControllerItem selectedProposal;
        private readonly IMadaServicesFactory madaFactory;
        private readonly IMadaServices madaServices;
        /// <summary>
        /// Best proposal over all types, computed once in the constructor. The filter setter
        /// restores it when it is still visible after refiltering.
        /// </summary>
        private readonly ProposalControllerItem originalBestProposal;

        #endregion
        #region Properties

        /// <exclude />
        public IList<ProposalControllerItem> ControllerProposals { get { return this.controllerProposals; } }

        /// <exclude />
        public ObservableCollection<ProposalControllerItem> FilteredControllerProposals { get { return this.filteredControllerProposals; } }

        /// <exclude />
        public IMadaServicesFactory MadaFactory { get { return this.madaFactory; } }

        /// <exclude />
        public IMadaServices MadaServices { get { return this.madaServices; } }


        /// <exclude />
        public string ProposalFilter { get
            {
                return this.proposalFilter;
            }
            set
            {
                if(this.proposalFilter != value)
                {
                    this.proposalFilter = value;
                    // Refiltering already selects the best filtered proposal of the current type, so
                    // the checks below decide again only if no proposal passes the filter.
                    this.RefreshFilter(this.selectedControllerType);

                    if(!this.filteredControllerProposals.Contains(this.selectedProposal))
                    {
                        if(this.originalBestProposal != null && this.filteredControllerProposals.Contains(this.originalBestProposal))
                        {
                            this.SelectedProposal = this.originalBestProposal;
                        }
                        else
                        {
                            this.SelectedProposal = GetBestProposal(this.filteredControllerProposals);
                        }
                    }
                    this.FirePropertyChanged(() => this.FilteredControllerProposals);
                }
            }
        }

        /// <exclude />
        public IList<IDeviceController> SelectableControllerTypes
        {
            get
            {
                // Computed once and cached. It holds one representative controller per distinct
                // ControllerType, taken from the first proposal of that type. Later changes to
                // ControllerProposals do not update it.
                if(this.selectableControllerTypes == null)
                {
                    this.selectableControllerTypes =
                        this.controllerProposals.GroupBy(x => x.ControllerProposal.ProposedController.ControllerType)
                          .Select(x => x.First().ControllerProposal.ProposedController)
                          .ToList();
                }
                return this.selectableControllerTypes;                
            }
        }

        /// <exclude />
        public IDeviceController SelectedControllerType
        {
            get
            {
                return this.selectedControllerType;
            }
            set
            {
                // No equality check, so assigning the same type still rebuilds the filtered list.
                // It also resets the selection to the best proposal of that type.
                this.selectedControllerType = value;
                this.RefreshFilter(this.selectedControllerType);
                this.FirePropertyChanged(() => this.SelectedControllerType);
            }
        }

        /// <exclude />
        public ProposalControllerItem SelectedProposal
        {
            get
            {
                return this.selectedProposal;
            }
            set
            {
                // Returning early on the same item also stops the single-item SelectedProposals
                // collection from being cleared and refilled.
                if (this.selectedProposal == value)
                {
                    return;
                }

                this.selectedProposal = value;
                this.FirePropertyChanged(() => this.SelectedProposal);

                // Keeps SelectedProposals in step, with one element or none when the selection is
                // null. The change notification is raised before this update.
                this.selectedProposals.Clear();
                if (this.selectedProposal != null)
                {
                    this.selectedProposals.Add(this.selectedProposal);
                }
            }
        }

        /// <exclude />
        public IList<ProposalControllerItem> SelectedProposals { get { return this.selectedProposals; } }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProposalsModel" /> class.
        /// </summary>
        public ProposalsModel(IMadaServicesFactory madaFactory, IMadaServices madaServices, IDeviceController deviceController, ICollection<ControllerProposal> proposals)
        {
            this.madaFactory = madaFactory;
            this.madaServices = madaServices;

            this.controllerProposals = new ObservableCollection<ProposalControllerItem>();
            this.selectedProposals = new ObservableCollection<ProposalControllerItem>();
            this.filteredControllerProposals = new ObservableCollection<ProposalControllerItem>();
            this.proposalFilter = String.Empty;

            var headerType = ProposalHeaderType.Standard;
            // The header type is the same for every item. It switches to the position-sensor form
            // when any two sensors across all proposals have different component types.
            if (AreDifferentPositionSensorsUsed(proposals))
            {
                headerType = ProposalHeaderType.PositionSensor;
            }

            foreach(var controllerGroup in proposals.GroupBy(x => x.ProposedController.ControllerType))
            {
                // Numbering restarts for each controller type. For example, proposals of types A,
                // A, B get indexes 1, 2 and 1.
                int currentIndex = 1;

                foreach (var proposal in controllerGroup)
                {
                    var controllerItem = new ProposalControllerItem(madaServices, deviceController, proposal, currentIndex++, headerType);
                    this.controllerProposals.Add(controllerItem);
                    this.filteredControllerProposals.Add(controllerItem);
                }
            }

            // Called after all items are added; null only when there are no proposals. Setting
            // SelectedControllerType afterwards runs RefreshFilter, which replaces the full list
            // added above with only that type's proposals. RefreshFilter reads the controller's
            // ControllerType, so the controller passed in must not be null.
            this.originalBestProposal = GetBestProposal(this.controllerProposals);
            this.SelectedProposal = this.originalBestProposal;
            this.SelectedControllerType = this.originalBestProposal?.ControllerProposal?.ProposedController;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Keeps the first sensor component type seen and returns true at the first sensor of
        /// another type. For example, types P, P, Q give true at Q. No sensors, or one shared type,
        /// give false.
        /// </summary>
        private static bool AreDifferentPositionSensorsUsed(IEnumerable<ControllerProposal> controllerProposals)
        {
            string positionSensorType = null;
            foreach(var proposal in controllerProposals)
            {
                foreach(var positionSensor in proposal.ProposedPositionSensors)
                {
                    if(positionSensorType == null)
                    {
                        positionSensorType = positionSensor.ComponentType;
                        continue;
                    }

                    if(positionSensorType != positionSensor.ComponentType)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private static ProposalControllerItem GetBestProposal(
            IList<ProposalControllerItem> controllerProposals)
        {
            // A preferred package wins even at higher effort. For example, a preferred proposal
            // with effort 5 beats a non-preferred one with effort 2. OrderBy is stable, so equal
            // efforts resolve to the earlier item. An empty list gives null.
            var bestProposal = controllerProposals
                .Where(c => c.ControllerProposal.IsRobotPreferedPackage)
                .OrderBy(x => x.ChangeEffort)
                .FirstOrDefault();

            if (bestProposal == null)
            {
                bestProposal = controllerProposals.OrderBy(x => x.ChangeEffort).FirstOrDefault();
            }

            return bestProposal;
        }

        private static bool MatchesFilter(ProposalControllerItem proposalControllerItem, string[] filterGroups)
        {
            // Hyphens are removed from both header and filter, so "AB" and "A-B" match each other.
            // Uppercasing both sides makes the ordinal search ignore case.
            var tempFilteredHeader = proposalControllerItem.ProposalHeader.ToUpperInvariant().Replace("-", String.Empty);

            foreach (var filterGroup in filterGroups)
            {
                var filterValue = filterGroup.ToUpperInvariant();

                var filterIndex = tempFilteredHeader.IndexOf(filterValue, StringComparison.Ordinal);
                if (filterIndex >= 0)
                {
                    // Each matched occurrence is cut out, so one piece of header text cannot
                    // satisfy two filter groups. For example, header "ABAB" with groups "ab", "ab"
                    // matches, but with three "ab" groups the third search fails.
                    tempFilteredHeader = tempFilteredHeader.Substring(0, filterIndex) +
                                         tempFilteredHeader.Substring(filterIndex + filterValue.Length);
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        private void RefreshFilter(IDeviceController deviceController)
        {
            String filter = String.Empty; 

            if (this.proposalFilter != null)
            {
                // Spaces and commas act as separators just like semicolons. For example, "x, 10"
                // becomes "x;;10", and the empty group is dropped by the split, leaving "x" and
                // "10".
                filter = this.proposalFilter.Replace(' ', ';').Replace(',', ';').Replace("-", String.Empty);
            }

            String[] filterGroups = filter.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            this.filteredControllerProposals.Clear();
            // Controller types are compared ignoring case. deviceController must not be null.
            var ofType = this.ControllerProposals.Where(x => x.ControllerProposal.ProposedController.ControllerType.Equals(deviceController.ControllerType, StringComparison.InvariantCultureIgnoreCase)).ToList();

            foreach (var item in ofType)
            {
                // With no filter groups, every proposal of the type is shown. Otherwise every
                // group must be found in the header.
                if (filterGroups.Length == 0)
                {
                    this.filteredControllerProposals.Add(item);
                }
                else if (MatchesFilter(item, filterGroups))
                {
                    this.filteredControllerProposals.Add(item);
                }
            }
            this.FirePropertyChanged(() => this.FilteredControllerProposals);
            // The best proposal is chosen from the filtered proposals of the type, so it is
            // always inside the visible list.
            this.SelectedProposal = GetBestProposal(this.filteredControllerProposals);
        }

        #endregion
    }
}
