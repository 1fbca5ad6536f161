namespace BelneVel.SafetyConfig.ViewModel.AxisMonitoringModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Data;
    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.Common;
    using BelneVel.SafetyConfig.Interfaces;
    using BelneVel.SafetyConfig.SafeGridParameters;
    using Interfaces;
    using Model;
    using ValueData;

    /// <summary>
    /// Represents the parameter file that stores the axis monitoring parameter.
    /// </summary>
    public sealed class AxisMonitoring : ParameterDataObject, ISafetyAxisData, IUpdatable, INamedObject, IDisposable
    {
        /// <summary>
        /// The atoms element access.
        /// </summary>
        private readonly IAtomsElementAccess atomsElementAccess;

        /// <summary>
        /// The axis factory.
        /// </summary>
        private readonly ISafetyAxisFactory axisFactory;

        /// <summary>
        /// The axis list view provider.
        /// </summary>
        private readonly IAxisListViewProvider axisListViewProvider;

        /// <summary>
        /// The drives to axes mapper.
        /// </summary>
        private readonly ISafetyDrivesToAxesMapper drivesToAxesMapper;

        /// <summary>
        /// The adjustment monitoring parameter.
        /// </summary>
        private readonly IAdjustmentMonitoringParameter adjustmentMonitoringParam =
            new AdjustmentMonitoringParameter();

        /// <summary>
        /// The general parameter.
        /// </summary>
        private readonly IGeneralParameter generalParam = new GeneralParameter();

        /// <summary>
        /// The reduced velocity parameter.
        /// </summary>
        private readonly IReducedVelocityParameter reducedVelocityParam =
            new ReducedVelocityParameter();

        /// <summary>
        /// The safety stop parameter.
        /// </summary>
        private readonly ISafetyStopParameter safetyStopParam =
            new SafetyStopParameter83();

        /// <summary>
        /// The entry axis monitoring parameter.
        /// </summary>
        private ProtocolEntry axisMonitoringParameterEntry;

        /// <summary>
        /// The entry reference adjustment parameter.
        /// </summary>
        private ProtocolEntry referenceAdjustmentParameterEntry;

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisMonitoring" /> class.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="axisFactory">The axis factory.</param>
        /// <param name="drivesToAxesMapper">The drives to axes mapper.</param>
        /// <param name="atomsElementAccess">The atoms element access.</param>
        /// <param name="parameterAccess">The parameter access.</param>
        /// <param name="metadataAccess">The metadata access.</param>
        /// <param name="axisListViewProvider">The axis list view provider.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="parameterAccess" /> or
        /// <paramref name="metadataAccess" /> or
        /// <paramref name="axisFactory" /> or
        /// <paramref name="drivesToAxesMapper" /> or
        /// <paramref name="atomsElementAccess" /> is null.</exception>
        internal AxisMonitoring(
            ISafetyConfigBaseVM viewModel, ISafetyAxisFactory axisFactory,
            ISafetyDrivesToAxesMapper drivesToAxesMapper, IAtomsElementAccess atomsElementAccess,
            IParameterAccess parameterAccess, ISafetyConfigData metadataAccess,
            IAxisListViewProvider axisListViewProvider)
            : base(viewModel)
        {
            // The two access objects are checked here but not stored; they are only passed to
            // UpdateParameterObject at the end of the constructor.
            if (parameterAccess == null)
            {
                throw new ArgumentNullException("parameterAccess");
            }

            if (metadataAccess == null)
            {
                throw new ArgumentNullException("metadataAccess");
            }

            this.axisFactory = axisFactory ?? throw new ArgumentNullException("axisFactory");
            this.drivesToAxesMapper = drivesToAxesMapper ?? throw new ArgumentNullException("drivesToAxesMapper");
            this.atomsElementAccess = atomsElementAccess ?? throw new ArgumentNullException("atomsElementAccess");
            // A null provider is accepted. CreateViewModels then returns without building the four
            // specialised views, and Dispose has nothing to dispose.
            this.axisListViewProvider = axisListViewProvider;

            // Reduced velocity and safety stop values log to the axis monitoring change entry. The
            // reference position values below log to the reference adjustment entry instead, so
            // each tab gets its own change log line.
            this.ReducedVelocityEnabled = new EnumValueData(this, this.reducedVelocityParam.EnabledId, false, this.OnAxisMonitoringParameterChanged);
            this.GlobalAxisVelocityLinear = new DoubleValueData(this, this.reducedVelocityParam.AxisVelocityLinearId, false, this.OnAxisMonitoringParameterChanged);
            this.GlobalAxisVelocityRotational = new DoubleValueData(this, this.reducedVelocityParam.AxisVelocityRotationalId, false, this.OnAxisMonitoringParameterChanged);
            this.SafetyStopEnabled = new EnumValueData(this, this.safetyStopParam.EnabledId, false, this.OnAxisMonitoringParameterChanged);
            this.CartesianReferencePositionX = new DoubleValueData(this, this.adjustmentMonitoringParam.ReferenceCartesianPositionXId, false, this.OnReferenceAdjustmentParameterChanged);
            this.CartesianReferencePositionY = new DoubleValueData(this, this.adjustmentMonitoringParam.ReferenceCartesianPositionYId, false, this.OnReferenceAdjustmentParameterChanged);
            this.CartesianReferencePositionZ = new DoubleValueData(this, this.adjustmentMonitoringParam.ReferenceCartesianPositionZId, false, this.OnReferenceAdjustmentParameterChanged);

            // The order matters. Axes and stop groups must exist before drives can be mapped onto
            // them, and the mapping sets IsUsed, which the view filter reads. Values are loaded
            // before unused axes are reset; resetting first would let the loaded values overwrite
            // the defaults again.
            this.InitializeAxesAndStopGroups();
            this.RemapDrivesToAxes();
            this.InitializeViews();
            this.UpdateParameterObject(parameterAccess, metadataAccess, true, true);

            foreach (var axis in this.Axes.OfType<Axis>())
            {
                // Only axes of the concrete Axis type report value resets to the view model; other
                // ISafetyAxis implementations from the factory are not subscribed.
                axis.ValueSetToDefaultEvent += viewModel.OnAxisValueSetToDefault;
            }

            this.ResetUnusedAxes();
        }

        /// <summary>
        /// Disposes the axis list view provider if it is disposable.
        /// </summary>
        public void Dispose()
        {
            (this.axisListViewProvider as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                // This object owns the parameters of two tabs, so its name joins both localized
                // tab titles with a slash.
                return this.ViewModel.Resources.Strings["AxisMonitoringTab"]
                       + "/" + this.ViewModel.Resources.Strings["ReferencePositionTab"];
            }
        }

        /// <summary>
        /// Gets the axes.
        /// </summary>
        /// <value>The available safe grid axes.</value>
        public IList<ISafetyAxis> Axes { get; private set; }

        /// <summary>
        /// Gets the axes view.
        /// </summary>
        /// <value>The axes view.</value>
        public ListCollectionView AxesView { get; private set; }

        /// <summary>
        /// Gets the cartesian reference position x.
        /// </summary>
        /// <value>The cartesian reference position x.</value>
        public IDoubleValueData CartesianReferencePositionX { get; }

        /// <summary>
        /// Gets the cartesian reference position y.
        /// </summary>
        /// <value>The cartesian reference position y.</value>
        public IDoubleValueData CartesianReferencePositionY { get; }

        /// <summary>
        /// Gets the cartesian reference position z.
        /// </summary>
        /// <value>The cartesian reference position z.</value>
        public IDoubleValueData CartesianReferencePositionZ { get; }

        /// <summary>
        /// Gets the Cartesian velocity limit for translational axes of X, Y, Z.
        /// </summary>
        /// <value>The global axis velocity linear.</value>
        public IDoubleValueData GlobalAxisVelocityLinear { get; }

        /// <summary>
        /// Gets the Cartesian velocity limit for rotational axes of A, B, C.
        /// </summary>
        /// <value>The global axis velocity rotational.</value>
        public IDoubleValueData GlobalAxisVelocityRotational { get; }

        /// <summary>
        /// Gets a value indicating whether reduced velocity is enabled.
        /// </summary>
        /// <value>The reduced velocity enabled.</value>
        public IEnumValueData ReducedVelocityEnabled { get; }

        /// <summary>
        /// Gets a value indicating whether safety stop is enabled.
        /// </summary>
        /// <value>The safety stop enabled.</value>
        public IEnumValueData SafetyStopEnabled { get; }

        /// <summary>
        /// Gets the stop groups.
        /// </summary>
        /// <value>The stop groups.</value>
        public IList<ISafetyStopAxisGroup> StopGroups { get; private set; }

        /// <summary>
        /// Handler that fires a changelog entry. Used if something is changed in the axis monitoring parameter.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <param name="args">Some event args.</param>
        public void OnAxisMonitoringParameterChanged(object s, EventArgs args)
        {
            // With logging switched off, no entry is created or updated, and the cached entry
            // stays as it was.
            if (!ParameterAccess.LogChanges)
            {
                return;
            }

            // The first change after a load adds an entry and later changes update that same
            // entry. Many edits therefore produce one change log line per parameter area.
            if (this.axisMonitoringParameterEntry == null)
            {
                this.axisMonitoringParameterEntry = MetadataAccess.ChangeLog.Add("ChangeLog_AxisMonitoringParameterChanged");
            }
            else
            {
                MetadataAccess.ChangeLog.Update(this.axisMonitoringParameterEntry);
            }
        }

        /// <summary>
        /// Handler that fires a changelog entry. Used if something is changed in the reference position parameter.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <param name="args">Some event args.</param>
        public void OnReferenceAdjustmentParameterChanged(object s, EventArgs args)
        {
            if (!ParameterAccess.LogChanges)
            {
                return;
            }

            if (this.referenceAdjustmentParameterEntry == null)
            {
                this.referenceAdjustmentParameterEntry = MetadataAccess.ChangeLog.Add("ChangeLog_ReferenceAdjustmentParameterChanged");
            }
            else
            {
                MetadataAccess.ChangeLog.Update(this.referenceAdjustmentParameterEntry);
            }
        }

        /// <summary>
        /// Updates this instance of the <see cref="AxisMonitoring"/> class and the corresponding data objects.
        /// </summary>
        public void Update()
        {
            // Drives may have been added or removed, so the remap runs first. Axes that became
            // unused are reset next, and only then are the views refreshed so their filters see
            // the new IsUsed state. Views that were never created are still null and are skipped.
            this.RemapDrivesToAxes();
            this.ResetUnusedAxes();
            this.AxesView?.Refresh();
            this.MonitoredAxesView?.Refresh();
            this.SafetyStopAxesView?.Refresh();
            this.BrakingBeforeRestrictedAreasAxesView?.Refresh();
            this.RefPosAxesView?.Refresh();

            // Notifications are raised after the refresh so bindings pick up the already updated
            // views.
            this.FirePropertyChangeEvents();
        }

        /// <summary>
        /// Gets the braking before restricted areas axes view.
        /// </summary>
        /// <value>The braking before restricted areas axes view.</value>
        public ListCollectionView BrakingBeforeRestrictedAreasAxesView { get; private set; }

        /// <summary>
        /// Gets the monitored axes view.
        /// </summary>
        /// <value>The monitored axes view.</value>
        public ListCollectionView MonitoredAxesView { get; private set; }

        /// <summary>
        /// Gets the reference position axes view.
        /// </summary>
        /// <value>The reference position axes view.</value>
        public ListCollectionView RefPosAxesView { get; private set; }

        /// <summary>
        /// Gets the safety stop axes view.
        /// </summary>
        /// <value>The safety stop axes view.</value>
        public ListCollectionView SafetyStopAxesView { get; private set; }

        /// <summary>
        /// Creates the view models.
        /// </summary>
        /// <param name="commonData">The common data.</param>
        public void CreateViewModels(ICommonSafetyData commonData)
        {
            // Without a provider the four views stay null; Update and FirePropertyChangeEvents
            // tolerate that.
            if (this.axisListViewProvider == null)
            {
                return;
            }

            this.MonitoredAxesView = this.axisListViewProvider.CreateMonitoredAxesViewmodel(this.Axes, commonData, this.ViewModel);
            this.SafetyStopAxesView = this.axisListViewProvider.CreateSafetyStopAxesViewmodel(this.Axes, this.SafetyStopEnabled, this.ViewModel);
            this.RefPosAxesView = this.axisListViewProvider.CreateRefPosAxesViewmodel(this.Axes, this.ViewModel);
            this.BrakingBeforeRestrictedAreasAxesView = this.axisListViewProvider.CreateBrakingBeforeRestrictedAreasAxesViewmodel(this.Axes, this.ViewModel);
        }

        /// <summary>
        /// Updates the parameter object.
        /// </summary>
        /// <param name="paramAccess">The parameter access.</param>
        /// <param name="metadataAccess">The metadata access.</param>
        /// <param name="reloadValues">If set to <c>true</c> [reload values].</param>
        /// <param name="resetChanges">If set to <c>true</c> [reset changes].</param>
        public override void UpdateParameterObject(IParameterAccess paramAccess, ISafetyConfigData metadataAccess, bool reloadValues,
            bool resetChanges)
        {
            base.UpdateParameterObject(paramAccess, metadataAccess, reloadValues, resetChanges);

            // Clearing the cached entries after a load or reset means the next edit adds a fresh
            // change log entry instead of updating one that belongs to the previous state.
            this.axisMonitoringParameterEntry = null;
            this.referenceAdjustmentParameterEntry = null;
        }

        /// <summary>
        /// Filters the drives.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        ///   <c>false</c> if <paramref name="item" /> is not marked as used; otherwise <c>true</c>.
        /// </returns>
        private static bool FilterDrives(object item)
        {
            // Every item in Axes must implement ISafetyAxisInternal; any other item makes this
            // cast throw InvalidCastException.
            return ((ISafetyAxisInternal)item).IsUsed;
        }

        /// <summary>
        /// Fires the property change events.
        /// </summary>
        private void FirePropertyChangeEvents()
        {
            this.FirePropertyChanged(() => this.Axes);

            if (this.AxesView != null)
            {
                this.FirePropertyChanged(() => this.AxesView);
            }

            this.FirePropertyChanged(() => this.StopGroups);

            if (this.MonitoredAxesView != null)
            {
                this.FirePropertyChanged(() => this.MonitoredAxesView);
            }

            if (this.SafetyStopAxesView != null)
            {
                this.FirePropertyChanged(() => this.SafetyStopAxesView);
            }

            if (this.BrakingBeforeRestrictedAreasAxesView != null)
            {
                this.FirePropertyChanged(() => this.BrakingBeforeRestrictedAreasAxesView);
            }

            if (this.RefPosAxesView != null)
            {
                this.FirePropertyChanged(() => this.RefPosAxesView);
            }
        }

        /// <summary>
        /// Initializes all axes.
        /// </summary>
        private void InitializeAxesAndStopGroups()
        {
            // Six is only the initial capacity; the real number of groups comes from
            // StopGroupsCount.
            var groupsList = new List<ISafetyStopAxisGroup>(6); // 6 axis stop groups are possible.
            // AsReadOnly wraps the list without copying it. The groups and the factory therefore
            // get this.Axes while it is still empty and see every axis once the loops below have
            // finished.
            this.StopGroups = groupsList.AsReadOnly();

            var axesList = new List<ISafetyAxis>();
            this.Axes = axesList.AsReadOnly();

            // createing stop groups
            for (var i = 1; i <= this.safetyStopParam.StopGroupsCount; i++)
            {
                // Group numbers start at 1 because they form part of the parameter ids.
                var group = new SafetyStopAxisGroup(this.ViewModel, this, this.Axes, i);
                group.StopAxisNumberValueChanged += this.OnAxisMonitoringParameterChanged;
                groupsList.Add(group);
            }

            // creating drives (axes)
            for (uint i = 1; i <= this.generalParam.SupportedDrivesCount; i++)
            {
                // The axis created for drive i ends up at index i - 1 in Axes.
                // SafetyStopAxis.AxisRef relies on this position when it resolves an axis number.
                var created = this.axisFactory.Create(i, this.Axes, this.StopGroups);
                created.AxisMonitoringParameterValueChanged += this.OnAxisMonitoringParameterChanged;
                created.AxisReferenceAdjustmentParameterValueChanged += this.OnReferenceAdjustmentParameterChanged;

                axesList.Add(created);
            }
        }

        /// <summary>
        /// Initializes the views.
        /// </summary>
        private void InitializeViews()
        {
            // Unused axes are hidden from this view.
            this.AxesView = new CustomListCollectionView((System.Collections.IList)this.Axes)
            {
                Filter = FilterDrives
            };
            // The sort uses the property name as a string, so renaming DriveName breaks the
            // sorting without a compile error.
            this.AxesView.SortDescriptions.Add(new SortDescription("DriveName", ListSortDirection.Ascending));
        }

        /// <summary>
        /// Remaps drives to axes.
        /// </summary>
        private void RemapDrivesToAxes()
        {
            var drives = this.atomsElementAccess.GetAllSafetyDrives();
            // The mapper gets a new list holding the same axis objects, so it can change the axes
            // but not the membership or order of Axes.
            this.drivesToAxesMapper.RemapDrivesToSafetyAxes(drives, this.Axes.Cast<ISafetyAxisInternal>().ToList());
        }

        /// <summary>
        /// Sets all unused axes to their default configuration.
        /// </summary>
        private void ResetUnusedAxes()
        {
            // OfType skips axes that do not implement ISafetyAxisInternal, where FilterDrives
            // would throw on them.
            foreach (var axis in this.Axes.OfType<ISafetyAxisInternal>())
            {
                axis.ResetIfUnused();
            }
        }
    }
}
