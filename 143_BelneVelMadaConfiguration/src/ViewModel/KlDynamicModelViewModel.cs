/*
 * Presents the machine's additional load items (connected robot, pedestal and tender carriages) as
 * an observable list, sums their weights and load weights for display, and writes edits back to
 * the linear unit configuration. The constructor builds the list in a fixed order: the robot entry
 * if a machine is connected, then the pedestal from the selection callback, then stored values
 * from the current configuration. Each addition, removal or item property change runs
 * UpdateUiInformations, which recomputes both sums and raises IsDirtyChanged. Cell geometry events
 * re-resolve the configuration service and add or drop the robot entry. Save writes everything in
 * one transaction and resets the dirty baseline.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using JetBrains.Annotations;

using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces.CellServices;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Interfaces.LinearUnit;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.Parameters.LinearUnit;
using BelneVel.Common.LockHandling;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.MadaConfiguration.ViewModel {
	/// <summary>
	/// The KL dynamic model view model.
	/// </summary>
	public sealed class KlDynamicModelViewModel : PropertyViewModel, IDisposable {

		#region fields

		/// <summary>
		/// The property owner.
		/// </summary>
		private readonly IKinematicMachine propertyOwner;

		/// <summary>
		/// Set only when IAtomsServices resolves; it holds the GeometricChanged subscription that
		/// Dispose removes.
		/// </summary>
		private readonly ICellServices cellServices;

		/// <summary>
		/// Baseline for IsDirty: the number of clean items at construction or after the last save,
		/// so a change in that count means an item was added or removed.
		/// </summary>
		private int initialNonDirtyCount;

		/// <summary>
		/// The service provider.
		/// </summary>
		private readonly IServiceProvider serviceProvider;

		private readonly IMadaServices madaServices;

        /// <summary>
        /// Optional; when null, UseDynamicModel reports false and no change notification is wired.
        /// </summary>
        private readonly BooleanParameterViewModel useDynamicModel;

        /// <summary>
        /// Callback that supplies the pedestal currently chosen elsewhere; null disables pedestal
        /// refresh in UpdatePedestalInfo.
        /// </summary>
        private readonly Func<IPedestal> getSelectedPedestal;

        /// <summary>
		/// The selected additional item
		/// </summary>
		private Kl4000AdditionalItemBase selectedAdditionalItem;

        /// <summary>
		/// The weight sum.
		/// </summary>
		private float weightSum;

        /// <summary>
		/// The load data weight sum.
		/// </summary>
		private float loadDataWeightSum;

		#endregion

		#region properties

		/// <summary>
		/// Observed by AdditionalItemsCollectionChanged, so any add or remove recomputes the sums.
		/// </summary>
		public ObservableCollection<Kl4000AdditionalItemBase> AdditionalItems { get; }

		public ICommand AddTenderCarriageCommand { get; private set; }

        public LinearUnitParameterViewModelCaptions Captions { get; set; }

		/// <summary>
		/// Replaced on every geometry change so that HasRobot and the robot weight reflect the
		/// current cell.
		/// </summary>
		internal ILinearUnitConfigurationService ConfigurationService { get; set; }

		public ICommand DeleteSelectedItemCommand { get; private set; }

		public ICommand DuplicateSelectedItemCommand { get; private set; }

		/// <summary>
		/// Dirty when the count of clean ICanSave items differs from the baseline, or when any item
		/// is dirty. Example: three clean items give a baseline of 3 (if all are ICanSave);
		/// deleting a tender leaves 2 clean, so the count differs and the view model is dirty.
		/// </summary>
		public override bool IsDirty {
			get
			{
				if (AdditionalItems == null) {
					return false;
				}

				var nbItems = (from x in AdditionalItems.OfType<ICanSave>() where !x.IsDirty select x).Count();

				if (initialNonDirtyCount != nbItems) {
					return true;
				}

				return (from x in AdditionalItems.OfType<ICanSave>() where x.IsDirty select x).Any();
			}
		}

		public float LoadDataWeightSum {
			get { return this.loadDataWeightSum; }
			set {
				if (value.Equals(this.loadDataWeightSum)) {
					return;
				}

				this.loadDataWeightSum = value;
				this.FirePropertyChanged(() => this.LoadDataWeightSum);
			}
		}

		/// <summary>
		/// Gets or sets the selected additional item.
		/// </summary>
		public Kl4000AdditionalItemBase SelectedAdditionalItem {
			get { return this.selectedAdditionalItem; }
			set {
				if (Equals(value, this.selectedAdditionalItem)) {
					return;
				}

				this.selectedAdditionalItem = value;
				this.FirePropertyChanged(() => this.SelectedAdditionalItem);
			}
		}

        public bool UseDynamicModel
        {
            get
            {
                // Reads the shared boolean parameter live rather than caching it, and
                // OnUseDynamicModelPropertyChanged re-raises its changes under this property's
                // name.
                return useDynamicModel != null && useDynamicModel.Value;
            }
        }

        /// <summary>
		/// Gets or sets the weight sum.
		/// </summary>
		public float WeightSum {
			get { return this.weightSum; }
			set {
				if (value.Equals(this.weightSum)) {
					return;
				}

				this.weightSum = value;
				this.FirePropertyChanged(() => this.WeightSum);
			}
		}

        #endregion

		/// <param name="propertyOwner">
		/// The property owner.
		/// </param>
		/// <param name="serviceProvider">
		/// The service provider.
		/// </param>
		/// <param name="resolveResource">
		/// The resolve Resource.
		/// </param>
		/// <param name="canParameterEditCondition">
		/// The parameter edit condition.
		/// </param>
		public KlDynamicModelViewModel([NotNull] IKinematicMachine propertyOwner, [NotNull] IServiceProvider serviceProvider, [NotNull] IMadaServices madaServices, Func<string, string> resolveResource, LockCondition canParameterEditCondition, BooleanParameterViewModel useDynModel, Func<IPedestal> getSelectedPedestal)
            : base(propertyOwner, serviceProvider, resolveResource, canParameterEditCondition)
        {
			this.propertyOwner = propertyOwner;
			this.serviceProvider = serviceProvider;

			if (madaServices == null)
			{
				throw new ArgumentNullException(nameof(madaServices));
			}

			// Must be resolved before the commands and items below, because robot and pedestal
			// items query HasRobot and the robot weight from it.
			this.ConfigurationService =
				serviceProvider.GetService<IMadaServicesFactory>().GetLinearUnitConfigurationProvider(propertyOwner);

			this.Captions = new LinearUnitParameterViewModelCaptions(ResolveResource);
			this.AddTenderCarriageCommand = new RelayCommand(this.AddTenderCarriage);
			this.DeleteSelectedItemCommand = new RelayCommand(this.DeleteSelectedItem, this.CanExecuteDeleteSelectedItem);
			this.DuplicateSelectedItemCommand = new RelayCommand(this.DuplicateSelectedItem, this.CanExecuteDuplicateSelectedItem);
			this.AdditionalItems = new ObservableCollection<Kl4000AdditionalItemBase>();
			// Subscribed before any item is added, so each later add or removal recomputes the
			// sums.
			this.AdditionalItems.CollectionChanged += this.AdditionalItemsCollectionChanged;

			var kinematicMachine =
				madaServices.GetConnectedKinematicMachine(propertyOwner);

			if ( kinematicMachine != null) {
				// The robot item's last flag is the negation of this value: it is false only when
				// the controller lacks automatic base frame weight calculation and a robot is
				// present.
				var devBasePos = !this.ConfigurationService.IsDeviceControllerWithAutomaticBaseFrameWeightCalculation() && this.ConfigurationService.HasRobot;
				this.AddItemtToList(
					new Kl4000AdditionalItemRobot(
					this.ConfigurationService.GetWeightOfConnectedRobot(), 0, this.Captions, !devBasePos));
			}

			var atomsServices = (IAtomsServices)
				this.ServiceProvider.GetService(typeof(IAtomsServices));

			if (atomsServices!=null)
			{
				var cell = atomsServices.TheCell;
				this.cellServices = atomsServices.GetCellServices(cell);
				this.cellServices.GeometricChanged += OnGeometricChanged;
			}

			this.getSelectedPedestal = getSelectedPedestal;
			// Passes false so the pedestal taken from the selection starts clean during loading.
			UpdatePedestalInfo(false);
			this.LoadOldAdditionalItems();
			this.UpdateUiInformations();

            // These fields are assigned only after the load calls above, so any code that runs
            // during loading sees madaServices and useDynamicModel still unset.
            this.madaServices = madaServices;
            this.useDynamicModel = useDynModel;

            if (useDynamicModel != null)
            {
                useDynamicModel.PropertyChanged += OnUseDynamicModelPropertyChanged;
            }

			// All items are counted here, while Save counts only clean ICanSave items.
			this.initialNonDirtyCount = AdditionalItems.Count;
        }

		/// <summary>
		/// Removes only the cell geometry subscription; handlers on items and on the dynamic model
		/// parameter stay attached.
		/// </summary>
		public void Dispose() {
			if ( this.cellServices!=null ) { 
				this.cellServices.GeometricChanged -= OnGeometricChanged;
			}
		}

		public override object GetValue()
		{
			return null;
		}

        /// <see cref="DomainObjectViewModelBaseClass.Save" />
        public override void Save()
		{
			// Skipped when nothing is dirty, so an unchanged view writes nothing to the
			// configuration.
			if (this.IsDirty) 
			{
				this.SaveAdditionalItems();
				// Re-baselines after saving so the current item set counts as clean.
				this.initialNonDirtyCount = (from x in AdditionalItems.OfType<ICanSave>() where !x.IsDirty select x).Count();
				this.RaiseIsDirtyChanged();
			}
		}

        /// <summary>
        /// Replaces rather than updates the pedestal entry: any existing one is removed, and a new
        /// one is added only if the callback yields a pedestal; otherwise the list ends with no
        /// pedestal.
        /// </summary>
        public void UpdatePedestalInfo(bool dirty){

			var oldPedestal = this.AdditionalItems.FirstOrDefault(x => x.AdditionalItemType == Kl4000AdditionalItemType.Pedestal);
			if (oldPedestal != null)
				AdditionalItems.Remove(oldPedestal);

			if (this.getSelectedPedestal != null)
			{
				var pedestal = this.getSelectedPedestal();
				if(pedestal != null){
					this.AddItemtToList(
						new Kl4000AdditionalItemPedestal(
						pedestal.Series, pedestal.Weight.Value, pedestal.Height.Value, this.Captions, ConfigurationService.HasRobot, dirty));
				}
			}

		}

		/// <summary>
		/// Every item goes through here so its property and dirty changes are forwarded;
		/// UpdateUiInformations runs once here and once more through CollectionChanged on Add.
		/// </summary>
		private void AddItemtToList(Kl4000AdditionalItemBase kl4000AdditionalItem)
		{
			kl4000AdditionalItem.PropertyChanged += this.AdditionalItemPropertyChanged;
			var canSave = kl4000AdditionalItem as ICanSave;
			if (canSave!=null) {
				canSave.IsDirtyChanged += this.AdditionalItemIsDirtyChanged;
			}
			this.AdditionalItems.Add(kl4000AdditionalItem);
			this.UpdateUiInformations();
		}

		private void AdditionalItemIsDirtyChanged(object sender, EventArgs e)
		{
			this.RaiseIsDirtyChanged();
		}

		private void AdditionalItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.UpdateUiInformations();
		}

		private void AdditionalItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.UpdateUiInformations();
		}

		private void AddTenderCarriage(object obj)
		{
			// New tender carriages start dirty (last argument true) and get the removal callback
			// so they can take themselves out of the list.
			this.AddItemtToList(new Kl4000AdditionalItemTenderCarriage(this.RemoveItemCallcBackFunc, this.ConfigurationService.GetTenderCarriageWeight(), 0, this.Captions, this.ConfigurationService.HasRobot, true));
		}

		private bool CanExecuteDeleteSelectedItem(object obj)
		{
			// Deletion is limited to tender carriages; robot and pedestal entries are managed by
			// the configuration and geometry events.
			return this.SelectedAdditionalItem?.AdditionalItemType == Kl4000AdditionalItemType.TenderCarriage;
		}

		private bool CanExecuteDuplicateSelectedItem(object obj)
		{
			return this.SelectedAdditionalItem?.AdditionalItemType == Kl4000AdditionalItemType.TenderCarriage;
		}

		private void DeleteSelectedItem(object obj)
		{
			// Rechecks the type because Execute can be called without CanExecute.
			if (this.SelectedAdditionalItem != null && this.SelectedAdditionalItem.AdditionalItemType == Kl4000AdditionalItemType.TenderCarriage)
			{
				this.SelectedAdditionalItem.PropertyChanged -= this.AdditionalItemPropertyChanged;
				this.AdditionalItems.Remove(this.SelectedAdditionalItem);
			}
		}

		private void DuplicateSelectedItem(object obj)
		{
			// Anything that is not a weight item is ignored, so duplication does nothing for other
			// types.
			var weightItem = this.SelectedAdditionalItem as Kl4000AdditionalItemWeightBase;
			if (weightItem != null) {
				this.AddItemtToList(weightItem.Clone());
			}
		}

		/// <summary>
		/// Merges stored configuration values into the items built so far: it adds a stored
		/// pedestal if none came from the selection, otherwise overwrites the selected pedestal's
		/// height and weight; it sets the robot's load weight and appends one clean tender carriage
		/// per stored tender.
		/// </summary>
		private void LoadOldAdditionalItems()
		{
			var currentConfig = this.ConfigurationService.GetCurrentConfiguration();

			var pedestal =
				this.AdditionalItems.OfType<Kl4000AdditionalItemPedestal>()
					.FirstOrDefault();

			if (pedestal == null)
			{
                if (currentConfig.Pedestal != null)
                {
                    this.AddItemtToList(
                                   new Kl4000AdditionalItemPedestal(
                                      currentConfig.Pedestal.Value.Series, currentConfig.Pedestal.Value.Weight,
                                    currentConfig.Pedestal.Value.Height, this.Captions, this.ConfigurationService.HasRobot,
                                       false));
                }

            }
			else
			{
                // The dirty flag is !HasRobot, so without a robot the loaded pedestal values start
                // out marked dirty.
                pedestal.Height = new DirtyIntValue(currentConfig.Pedestal.Value.Height, !this.ConfigurationService.HasRobot);
				pedestal.Weight = new DirtyFloatValue(currentConfig.Pedestal.Value.Weight, !this.ConfigurationService.HasRobot);
				
			}

			var robot =
				this.AdditionalItems.OfType<Kl4000AdditionalItemRobot>()
					.FirstOrDefault();

			if (robot != null)
			{
				robot.LoadWeight = new DirtyFloatValue(currentConfig.Robot.Value.LoadWeight, true);
			}

			if (currentConfig.Tenders != null)
			{
				foreach (var tenderCarriage in currentConfig.Tenders.Tenders)
				{
					this.AddItemtToList(
						new Kl4000AdditionalItemTenderCarriage(
							this.RemoveItemCallcBackFunc, tenderCarriage.Weight.Value, tenderCarriage.LoadWeight.Value, this.Captions, this.ConfigurationService.HasRobot, false));
				}
			}
		}

        private void OnUseDynamicModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.FirePropertyChanged(() => this.UseDynamicModel);
        }

        /// <summary>
        /// Handed to each tender carriage; removal raises CollectionChanged, which refreshes the
        /// sums.
        /// </summary>
        private void RemoveItemCallcBackFunc(Kl4000AdditionalItemBase item)
		{
			this.AdditionalItems.Remove(item);
		}

		private void SaveAdditionalItems()
		{
			var configuration = this.ConfigurationService.GetCurrentConfiguration();
			// All writes happen inside this transaction, and EndUpdate is called only after the
			// last tender is written.
			using (var trans = new OsTrans(this.PropertyOwner))
			{
				var robot = this.AdditionalItems.OfType<Kl4000AdditionalItemRobot>().FirstOrDefault();
				if (robot != null)
				{
					// The robot's load weight is written whenever a robot entry exists, whether or
					// not it changed.
					configuration.Robot.SetValue(
						this.madaServices.EnvironmentContext,
						new RobotStruct { LoadWeight = robot.LoadWeight.Value });
					robot.IsDirty = false;
				}

				var pedestal =
					this.AdditionalItems.OfType<Kl4000AdditionalItemPedestal>().FirstOrDefault();
				if (pedestal != null && pedestal.IsDirty)
				{
					configuration.Pedestal.SetValue(
						this.madaServices.EnvironmentContext,
						new PedestalStruct { Series = pedestal.Series, Height = pedestal.Height.Value, Weight = pedestal.Weight.Value });
					pedestal.IsDirty = false;
				}

				// Tenders are cleared and rewritten with keys "0", "1", … in list order, so
				// deletions and reordering are stored without tracking individual entries.
				configuration.Tenders.Tenders.Clear();

				var index = 0;
				foreach (var tender in this.AdditionalItems.OfType<Kl4000AdditionalItemTenderCarriage>())
				{
					// Falls back to AddNew when the indexer returns null for the key.
					var tenderCarriage = configuration.Tenders.Tenders[index.ToString()];
					if (tenderCarriage == null)
					{
						tenderCarriage = configuration.Tenders.Tenders.AddNew(index.ToString());
					}
					tenderCarriage.Weight.Value = tender.Weight.Value;
					tenderCarriage.LoadWeight.Value = tender.LoadWeight.Value;
					// Both flags are cleared so the saved tender counts as clean in the next
					// baseline count.
					tender.InitialDirty = false;
					tender.IsDirty = false;
					index++;
				}

				trans.EndUpdate();
			}
		}

		private void UpdateLoadDataWeightSum()
		{
			// Sums LoadWeight over items that carry one; with no such items the sum is 0.
			this.LoadDataWeightSum = this.AdditionalItems.OfType<IKl4000AdditionalLoadWeight>().Sum(additionalItem => additionalItem.LoadWeight.Value);
		}

		private void UpdateUiInformations()
		{
			this.UpdateWeightSum();
			this.UpdateLoadDataWeightSum();
			// Raised here because weight edits can change item dirtiness.
			this.RaiseIsDirtyChanged();
		}

		private void UpdateWeightSum()
		{
			// Reset through the property and then accumulated, so listeners see intermediate
			// totals during the loop.
			this.WeightSum = 0;
			var robotWeight = !this.ConfigurationService.IsDeviceControllerWithAutomaticBaseFrameWeightCalculation();

			
				foreach (var weightItem in this.AdditionalItems.OfType<IKl4000AdditionalWeight>() )
				{
					// The robot's weight is left out when the controller calculates base frame
					// weight automatically. Example: robot 100, pedestal 50, tender 30 gives 180
					// without automatic calculation and 80 with it.
					if ( robotWeight || !(weightItem is Kl4000AdditionalItemRobot) ){
						this.WeightSum += weightItem.Weight.Value;
					}
				}
		}

		private void OnGeometricChanged(object sender, ListChangedEventArgs e)
		{
			this.ConfigurationService =
				serviceProvider.GetService<IMadaServicesFactory>().GetLinearUnitConfigurationProvider(propertyOwner);

			// Queried again on each event so that the add and remove branches reflect the cell
			// after the change.
			var robot = madaServices.GetConnectedKinematicMachine(propertyOwner);
			if ( robot!=null && e.ListChangedType == ListChangedType.ItemChanged)
			{
				// Guards against adding a second robot entry on repeated ItemChanged events.
				if (!AdditionalItems.Any(x => x.AdditionalItemType == Kl4000AdditionalItemType.Robot))
				{
					var devBasePos = !this.ConfigurationService.IsDeviceControllerWithAutomaticBaseFrameWeightCalculation() && this.ConfigurationService.HasRobot;
					this.AddItemtToList(new Kl4000AdditionalItemRobot(ConfigurationService.GetWeightOfConnectedRobot(), 0, Captions, !devBasePos));
				}
			}

			// A deletion in the cell removes the robot entry only when no robot remains connected.
			if (robot == null && e.ListChangedType == ListChangedType.ItemDeleted)
			{
				if (AdditionalItems.Any(x => x.AdditionalItemType == Kl4000AdditionalItemType.Robot))
				{
					AdditionalItems.Remove(AdditionalItems.FirstOrDefault(x => x.AdditionalItemType == Kl4000AdditionalItemType.Robot));
				}
			}

			this.UpdateUiInformations();
		}
	}
}
