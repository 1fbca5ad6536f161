namespace BelneVel.SafetyConfig.ViewModel.ToolMonitoringModel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using System.Windows.Input;

    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.Common;
    using BelneVel.SafetyConfig.SafeGridParameters;
    using BelneVel.SafetyConfig.ViewModel.Interfaces;
    using BelneVel.SafetyConfig.ViewModel.Model;
    using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;
    using BelneVel.SafetyConfig.ViewModel.ValueData;

    using Cursor = System.Windows.Forms.Cursor;
    using Cursors = System.Windows.Forms.Cursors;

    /// <summary>
    /// The view model representing a tool within a tool monitoring.
    /// </summary>
    public class Tool : ParameterDataObject, INamedObject, IDynamicSafetyTool
    {
        #region Fields

        /// <summary>
        /// Error msg key in MaSD XML for an error when the tool name is empty.
        /// </summary>
        private const string EmptyToolNameErrorKey = "Plausi_EmptyToolName";

        /// <summary>
        /// Maximal length allowed for a tool name.
        /// </summary>
        private const int MaxToolNameLength = 24;

        /// <summary>
        /// Error msg key in MaSD XML for an error when the tool name is too long.
        /// </summary>
        private const string MaxToolNameLengthErrorKey = "Plausi_MaxToolNameLength";

        /// <summary>
        /// The logger collecting all changes of the tool and it's spheres.
        /// </summary>
        private readonly IToolLogger logger;

        /// <summary>
        /// Accesses the parameters and parameter groups of the SafetyConfig.
        /// </summary>
        private readonly BelneVel.SafetyConfig.Common.ISafetyConfigData metadataAccess;

        /// <summary>
        /// The parameter access.
        /// </summary>
        private readonly IParameterAccess parameterAccess;

        /// <summary>
        /// Current command "add tool sphere"
        /// </summary>
        private ICommand addSphereCommand;

        /// <summary>
        /// Current command "remove tool sphere"
        /// </summary>
        private ICommand removeSphereCommand;

        /// <summary>
        /// Protocol entry of the tool
        /// </summary>
        private ProtocolEntry toolParameterChangedEntry;

        /// <summary>
        /// Information about the safety-related parameters of the tool.
        /// </summary>
        private readonly IToolParameter toolParam = new ToolParameter(null);

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Tool"/> class.
        /// </summary>
        ///
        /// <param name="safetyConfigBaseVm">
        ///     The parent view model - needs an Syritia->AppFramework instance for lifetime management.
        /// </param>
        ///
        /// <param name="toolNumber">
        ///     The index of the the tool.
        /// </param>
        ///
        /// <param name="spherePool">
        ///     The sphere pool to which the spheres belongs.
        /// </param>
        /// <param name="parameterAccess">
        ///     The parameter access.
        /// </param>
        /// <param name="metadataAccess">
        ///     Accesses the parameters and parameter groups of the SafetyConfig.
        /// </param>
        /// <param name="logger">
        ///     Logger logging all changes performed in the tool.
        /// </param>
        ///
        /// <exception cref="ArgumentNullException">
        /// spherePool, parameterAccess, metadataAccess or logger is null.
        /// </exception>
        internal Tool(
            ISafetyConfigBaseVM safetyConfigBaseVm,
            uint toolNumber,
            ISpherePool spherePool,
            IParameterAccess parameterAccess,
            BelneVel.SafetyConfig.Common.ISafetyConfigData metadataAccess,
            IToolLogger logger)
            : base(safetyConfigBaseVm)
        {
            // A null argument throws here, before the tool stores anything or subscribes to the
            // shared pool's event.
            if (parameterAccess == null)
                throw new ArgumentNullException("parameterAccess");

            if (metadataAccess == null)
                throw new ArgumentNullException("metadataAccess");

            if (spherePool == null)
                throw new ArgumentNullException("spherePool");

            if (parameterAccess == null)
                throw new ArgumentNullException("parameterAccess");

            if (metadataAccess == null)
                throw new ArgumentNullException("metadataAccess");

            if (logger == null)
                throw new ArgumentNullException("logger");

            this.parameterAccess = parameterAccess;
            this.metadataAccess = metadataAccess;
            this.logger = logger;

            this.SpherePool = spherePool;
            this.ToolNumber = toolNumber;

            // The "ToolNames" index is zero-based, so tool 1 uses entry 0 and tool 3 uses entry 2.
            // The default name combines the "ToolDefaultName" resource with the tool number,
            // formatted invariantly. Names longer than 24 characters fail ErrorCheckFunction.
            this.NameValue = new StringValueData(
                this,
                "ToolNames",
                this.ViewModel.Resources,
                "ToolDefaultName",
                toolNumber.ToString(CultureInfo.InvariantCulture),
                this.ErrorCheckFunction,
                (int)toolNumber - 1,
                this.OnToolParameterChanged,
                MaxToolNameLength);

            // Every value reports its edits to OnToolParameterChanged, which feeds the tool's
            // single cumulative change log entry.
            this.Activation = new EnumValueData(
                this,
                this.toolParam.GetActivationId(toolNumber),
                false,
                this.OnToolParameterChanged);

            this.TcpX = new DoubleValueData(
                this,
                this.toolParam.GetTcpXId(toolNumber),
                false,
                this.OnToolParameterChanged);

            this.TcpY = new DoubleValueData(
                this,
                this.toolParam.GetTcpYId(toolNumber),
                false,
                this.OnToolParameterChanged);

            this.TcpZ = new DoubleValueData(
                this,
                this.toolParam.GetTcpZId(toolNumber),
                false,
                this.OnToolParameterChanged);

            // The pool raises SpheresChanged for every tool. OnToolSpheresChanged forwards only
            // this tool's events to SpheresChanged, and that event is logged through
            // OnSphereChanged.
            this.SpheresChanged += this.OnSphereChanged;
            this.SpherePool.SpheresChanged += this.OnToolSpheresChanged;
            // Runs last, so the value data created above exists when values are reloaded and
            // change tracking is reset.
            this.ReloadParameterObject();
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~Tool()
        {
            // A finalizer also runs when the constructor threw before SpherePool was assigned, so
            // the pool can be null here.
            if (this.SpherePool != null)
            {
                this.SpherePool.SpheresChanged -= this.OnToolSpheresChanged;
            }

            this.SpheresChanged -= this.OnSphereChanged;
        }

        #endregion Constructors and Destructors

        #region Public Events

        /// <summary>
        /// Event occurs when linkage between tool and spheres changes or sphere parameter change.
        /// </summary>
        public event EventHandler SpheresChanged;

        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// Gets RemainingSpheres count.
        /// </summary>
        ///
        /// <remarks>
        /// Returns the count of the free spheres which are remaining for further usage.
        /// </remarks>
        public int RemainingSpheres
        {
            get
            {
                // The pool is shared, so every tool reports the same count.
                return this.SpherePool.RemainingSpheresCount;
            }
        }

        /// <summary>
        /// Gets the spheres size.
        /// </summary>
        ///
        /// <remarks>
        /// Returns the static size for all available spheres.
        /// </remarks>
        public int SpheresSize
        {
            get
            {
                return this.SpherePool.Size;
            }
        }

        #endregion Public Properties

        #region Public methods

        /// <summary>
        /// Creates and adds the sphere to the collection, to create or update the tool log.
        /// </summary>
        public IDynamicSafetyToolSphere AddSphere()
        {
            // Takes a free sphere from the shared pool and assigns it to this tool's number.
            IDynamicSafetyToolSphere newSphere = this.SpherePool.RequestSphere(this.ToolNumber);

            this.parameterAccess.NotifyValuesChanged();
            return newSphere;
        }

        /// <summary>
        /// Removes the sphere from the collection , to create or update the tool log.
        /// </summary>
        /// <param name="spherePoolNumber">The sphere to remove</param>
        public void RemoveSphere(uint spherePoolNumber)
        {
            // Expects the sphere's pool number, not its tool-local sphere number.
            this.SpherePool.ReleaseSpheres(new[] { spherePoolNumber });
        }

        /// <summary>
        /// Resets the tool values and the tool spheres to their defaults.
        /// </summary>
        public void ResetToDefaults()
        {
            this.ResetToolValues();

            // A tool without spheres leaves the shared pool untouched.
            if (this.Spheres.Any())
                this.SpherePool.ResetToDefaults(this.ToolNumber);
        }

        #endregion Public methods

        #region Private Methods

        /// <summary>
        /// Resets all tool specific values.
        /// </summary>
        private void ResetToolValues()
        {
            this.TcpX.ToDefault();
            this.TcpY.ToDefault();
            this.TcpZ.ToDefault();
            this.Activation.ToDefault();
            this.NameValue.ToDefault();
        }
        #endregion Private Methods

        #region Public Properties

        /// <summary>
        /// Gets the indicator for tool activation. (MA_MD_TOOL_IS_ACTIVATED)
        /// </summary>
        public IEnumValueData Activation
        {
            get; internal set;
        }

        /// <summary>
        /// Gets a value indicating whether the tool is the default tool defined through it's index.
        /// </summary>
        /// <returns>
        /// <value>True<value> if the view model represents the default tool, otherwise <value>false</value>.
        /// </returns>
        public bool IsDefaultTool
        {
            get
            {
                // Tool 1 is the default tool, and CanRemoveSpheresExecute never allows removing
                // its first sphere.
                return this.ToolNumber == 1u;
            }
        }

        /// <summary>
        /// Gets the (custom) name of the tool. (MA_MD_TOOL_NAME)
        /// </summary>
        public ITypedValueData<string> NameValue
        {
            get; internal set;
        }

        /// <summary>
        /// Gets the "dynamic" spheres. The number of spheres may change with respect to the "static" spheres.
        /// </summary>
        public ReadOnlyCollection<ISafetyToolSphere> Spheres => this.SpherePool.GetSpheres(this.ToolNumber);

        /// <summary>
        /// Gets the tcp x value (MA_MD_TOOL_TCP_X)
        /// </summary>
        public IDoubleValueData TcpX
        {
            get; internal set;
        }

        /// <summary>
        /// Gets the tcp y value (MA_MD_TOOL_TCP_Y)
        /// </summary>
        public IDoubleValueData TcpY
        {
            get; internal set;
        }

        /// <summary>
        /// Gets the tcp z value (MA_MD_TOOL_TCP_Z)
        /// </summary>
        public IDoubleValueData TcpZ
        {
            get; internal set;
        }

        /// <summary>
        /// Gets the number of the current tool.
        /// </summary>
        public uint ToolNumber
        {
            get;
        }

        /// <summary>
        /// Gets the name of the current tool.
        /// </summary>
        public string Name
        {
            get
            {
                return this.NameValue != null ? this.NameValue.Value : string.Empty;
            }
        }

        /// <summary>
        /// Gets the command to add a sphere (action only)
        /// </summary>
        public ICommand AddSphereCommand
        {
            get
            {
                // Created on first access and cached, so every binding gets the same command
                // instance.
                return this.addSphereCommand
                       ?? (this.addSphereCommand =
                               new RelayCommand(this.AddSphereExecute, this.CanAddSphereExecute));
            }
        }

        /// <summary>
        /// Gets the command to remove spheres (action only).
        /// </summary>
        public ICommand RemoveSpheresCommand
        {
            get
            {
                return this.removeSphereCommand
                       ?? (this.removeSphereCommand =
                               new RelayCommand(this.RemoveSpheresExecute, this.CanRemoveSpheresExecute));
            }
        }

        /// <summary>
        /// Gets the number of used spheres
        /// </summary>
        public int UsedSpheresCount => this.Spheres.Count;

        /// <summary>
        /// Gets the sphere pool.
        /// </summary>
        protected ISpherePool SpherePool { get; }

        #endregion Public Properties

        #region Methods

        /// <summary>
        /// Clears the protocol entry of the tool and the logger.
        /// </summary>
        public void ClearToolParameterChangedEntry()
        {
            // Dropping the entry makes the next change after a save add a new change log entry
            // instead of updating the saved one.
            this.toolParameterChangedEntry = null;
            this.logger.ClearLogMessagesOnSave();
        }

        /// <summary>
        /// Create and adds the specified sphere.
        /// </summary>
        private void AddSphereExecute(object obj)
        {
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // Restored in finally, so a failing request does not leave the wait cursor showing.
            try
            {
                this.AddSphere();
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Indicates whether spheres can be added or not.
        /// </summary>
        private bool CanAddSphereExecute(object obj)
        {
            // Both limits apply. For example, with a per-tool maximum of 4, a tool holding 4
            // spheres cannot add more even when the pool still has free spheres.
            return this.SpherePool != null
                   && (this.SpherePool.RemainingSpheresCount > 0)
                   && (this.Spheres.Count < this.SpherePool.MaxSpheresPerTool);
        }

        /// <summary>
        /// Indicates whether spheres can be removed or not.
        /// </summary>
        private bool CanRemoveSpheresExecute(object obj)
        {
            // The parameter is the list of selected items. A null or empty selection disables the
            // command.
            IList selectedItems = (IList)obj;

            if (selectedItems == null || selectedItems.Count < 1)
                return false;

            // Copying into a typed array requires every selected item to be an
            // IDynamicSafetyToolSphere.
            IDynamicSafetyToolSphere[] spheresToRelease = new IDynamicSafetyToolSphere[selectedItems.Count];
            selectedItems.CopyTo(spheresToRelease, 0);

            // A null item throws instead of just disabling the command.
            if (spheresToRelease.Any(x => x == null))
                throw new ArgumentNullException("spheresToRelease");

            // Disabled when the selection contains sphere 1 of tool 1, so the default tool always
            // keeps that sphere.
            return spheresToRelease.Any(s => s.ToolNumber == 1u && s.LocalSphereNumber == 1u) == false;
        }

        /// <summary>
        /// Creates or updates the sphere change log.
        /// </summary>
        private void CreateOrUpdateLog(string logMessage)
        {
            // An empty logger result neither adds nor updates an entry.
            if (string.IsNullOrEmpty(logMessage))
                return; // if nothing to log, don't!

            string messageKey = "ChangeLog_ToolCumulativeChangeLogMessage";
            // The parameters are the tool number and the logger text; for tool 3 they are {"3",
            // text}.
            string[] messageParams = {this.ToolNumber.ToString(), logMessage};

            // Initialize toolParameterChangedEntry
            if (this.toolParameterChangedEntry == null)
            {
                // There is only one entry per tool until a save clears it. Later changes overwrite
                // the key and parameters of that same entry, so the log shows one cumulative line
                // per tool.
                this.toolParameterChangedEntry = this.metadataAccess.ChangeLog.Add(messageKey, messageParams);
            }
            else
            {
                // update the protocol entry
                toolParameterChangedEntry.MessageKey = messageKey;
                toolParameterChangedEntry.MessageParams = messageParams;
                metadataAccess.ChangeLog.Update(toolParameterChangedEntry);
            }
        }

        /// <summary>
        /// Check plausibility of eventually edited / modified values.
        /// </summary>
        private PlausibilityErrorInfo ErrorCheckFunction(string value)
        {
            // Null and empty names both fail.
            if (string.IsNullOrEmpty(value))
            {
                return new PlausibilityErrorInfo(EmptyToolNameErrorKey, value);
            }

            // The limit is inclusive: 24 characters pass, while 25 fail with "24" as the message
            // parameter.
            if (value.Length > MaxToolNameLength)
            {
                return new PlausibilityErrorInfo(
                           MaxToolNameLengthErrorKey,
                           value,
                           MaxToolNameLength.ToString(CultureInfo.InvariantCulture));
            }

            // Null means the name is valid.
            return null;
        }

        /// <summary>
        /// Update the view
        /// </summary>
        private void FireSphereLinkChanged()
        {
            // These strings must match the public property names, or bound views will not refresh.
            this.FirePropertyChanged("UsedSpheresCount");
            this.FirePropertyChanged("SpheresSize");
            this.FirePropertyChanged("Spheres");
        }

        /// <summary>
        /// Handling the sphere changed event.
        /// </summary>
        private void OnSphereChanged(object theSender, EventArgs args)
        {
            if (!this.ParameterAccess.LogChanges)
                return;

            // Reordering inside the pool raises sphere events, and these are not logged as
            // changes.
            if (this.SpherePool.IsSorting)
                return;

            // Only log valid toolnames
            if (this.Name == null)
                return;

            // The logger receives the tool's whole current sphere list, not just the changed
            // sphere.
            this.CreateOrUpdateLog(this.logger.LogSpherePoolChanged(this.Spheres));
        }

        /// <summary>
        /// Handling of the parameter changed event.
        /// </summary>
        private void OnToolParameterChanged(object theSender, EventArgs args)
        {
            if (!this.ParameterAccess.LogChanges)
                return;

            if (this.SpherePool.IsSorting)
                return;

            // Only log valid toolnames
            if (this.Name == null)
                return;

            this.CreateOrUpdateLog(this.logger.LogToolParameterChanged(theSender));
        }

        /// <summary>
        /// Handling of the sphere linkage changed event.
        /// </summary>
        private void OnToolSpheresChanged(object o, SpheresChangedEventArgs args)
        {
            // Raised before the tool filter because the remaining count is shared by all tools.
            this.FirePropertyChanged("RemainingSpheres");

            if (args.ToolNumber != this.ToolNumber)
                return;

            // Without related spheres the view is not refreshed, but SpheresChanged is still
            // raised.
            if (args.RelatedSpheres != null)
            {
                this.FireSphereLinkChanged();
            }

            // This also reaches OnSphereChanged through the constructor's subscription.
            this.SpheresChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Reloads the parameter object like a safeoperation for example.
        /// </summary>
        private void ReloadParameterObject()
        {
            // Reloads all values and resets change tracking.
            this.UpdateParameterObject(this.parameterAccess, this.metadataAccess, true, true);
        }

        /// <summary>
        /// Removes the spheres from the collection , to create or update the tool log.
        /// </summary>
        private void RemoveSpheresExecute(object selectedItems)
        {
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                IList list = (IList)selectedItems;
                IDynamicSafetyToolSphere[] spheresToRelease = new IDynamicSafetyToolSphere[list.Count];
                list.CopyTo(spheresToRelease, 0);

                if (spheresToRelease.Any(x => x == null))
                    throw new ArgumentNullException("selectedItems");

                // All selected spheres are released in one call, identified by their pool numbers.
                this.SpherePool.ReleaseSpheres(spheresToRelease.Select(s => s.PoolNumber));
                this.parameterAccess.NotifyValuesChanged();
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        #endregion Methods
    }
}
