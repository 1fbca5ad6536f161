namespace BelneVel.SafetyConfig.ViewModel.ToolMonitoringModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Data;

    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.Common;
    using BelneVel.SafetyConfig.SafeGridParameters;
    using BelneVel.SafetyConfig.ViewModel.Interfaces;
    using BelneVel.SafetyConfig.ViewModel.Model;

    /// <summary>
    /// The monitoring mode abstraction of the tool monitoring.
    /// </summary>
    /// <remarks>
    /// The access methods must be virtual even if this class is internal. This is due the ViewModel generation (AFWizard).
    /// </remarks>
    internal class ToolMonitoring : ParameterDataObject, IDynamicSafetyToolData
    {
        #region Fields

        /// <summary>
        /// Accesses the parameters and parameter groups of the SafetyConfig.
        /// </summary>
        private readonly ISafetyConfigData metadataAccess;

        /// <summary>
        /// The parameter access.
        /// </summary>
        private readonly IParameterAccess parameterAccess;

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolMonitoring"/> class.
        /// </summary>
        ///
        /// <param name="viewModel">
        ///     The parent view model.
        /// </param>
        /// <param name="parameterAccess">
        ///     The parameter access.
        /// </param>
        /// <param name="metadataAccess">
        ///     Accesses the parameters and parameter groups of the SafetyConfig.
        /// </param>
        internal ToolMonitoring(
            ISafetyConfigBaseVM viewModel,
            IParameterAccess parameterAccess,
            ISafetyConfigData metadataAccess)
            : base(viewModel)
        {
            if (viewModel == null)
                throw new ArgumentNullException("viewModel");

            if (parameterAccess == null)
                throw new ArgumentNullException("parameterAccess");

            if (metadataAccess == null)
                throw new ArgumentNullException("metadataAccess");

            this.parameterAccess = parameterAccess;
            this.metadataAccess = metadataAccess;

            // The pool must exist before InitializeTools, because every Tool receives it and
            // throws on null. One pool is shared by all tools.
            this.SpherePool = new SpherePool(this.ViewModel);
            this.Tools = this.InitializeTools(new ToolParameter(null));
            // The filter is evaluated per item, but FilterTools ignores the item and shows either
            // all tools or none.
            this.ToolsView = new CustomListCollectionView(this.Tools) { Filter = this.FilterTools };

            // Runs after the pool and tools exist, because UpdateParameterObject also updates the
            // pool.
            this.ReloadParameterObject();

            this.ViewModel.DataSaved += this.SafetyConfigSavedHandler;
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        /// Gets the sphere pool. Owned by the MonitoringMode. 
        /// Tool go "empty" when no MonitoringMode is selected.
        /// </summary>
        public ISpherePool SpherePool { get; }

        /// <summary>
        /// Gets all tools defined for the device.
        /// </summary>
        public ReadOnlyCollection<ISafetyTool> Tools { get; }

        /// <summary>
        /// Gets wrapper around the Collection of ISafetyTool which allows Two-Way binding of a ListView/Grid with a custom collection
        /// Property changes on the items of ISafetyTool will trigger the sorting and filtering events.
        /// (otherwise only changes on the collection will trigger a refresh) 
        /// </summary>
        public ListCollectionView ToolsView { get; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Resets the tools to defaults.
        /// </summary>
        public void ResetAllToDefaults()
        {
            // The foreach cast throws for a tool that is not an IDynamicSafetyTool, whereas
            // ResetToolLoggingOnSave skips such tools.
            foreach (IDynamicSafetyTool tool in this.Tools)
                tool.ResetToDefaults();
        }
        public override void UpdateParameterObject(
            IParameterAccess paramAccess, 
            ISafetyConfigData metaDataAccess,
            bool reloadValues,
            bool resetChanges)
        {
            ((ParameterDataObject)this.SpherePool).UpdateParameterObject(
                paramAccess, 
                metaDataAccess, 
                reloadValues, 
                resetChanges);
            // The pool is updated before this object's own parameters.
            base.UpdateParameterObject(paramAccess, metaDataAccess, reloadValues, resetChanges);
        }
        #endregion Public Methods

        #region methods

        /// <summary>
        /// Creates and initializes a safety tool.
        /// </summary>
        internal virtual ISafetyTool CreateTool(uint toolNumber)
        {
            // Each tool gets its own logger, while the sphere pool is shared.
            ToolLogger logger = new ToolLogger(toolNumber, this.parameterAccess, this.ViewModel.Resources);
            return new Tool(
                this.ViewModel,
                toolNumber,
                this.SpherePool,
                this.parameterAccess,
                this.metadataAccess,
                logger);
        }
        private bool FilterTools(object tool)
        {
            if (this.ViewModel.SafeOperationInstalled
                || this.ViewModel.SafeVelocityMonitoringInstalled)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Creates the tool models of the current device.
        /// </summary>
        private ReadOnlyCollection<ISafetyTool> InitializeTools(IToolParameter toolParameter)
        {
            List<ISafetyTool> toolList = new List<ISafetyTool>();

            // create the tool view models
            for (uint toolNumber = 1u;
                 toolNumber <= toolParameter.ToolsCount;
                 toolNumber++)
            {
                ISafetyTool newTool = this.CreateTool(toolNumber);
                toolList.Add(newTool);
            }

            // when velocity monitoring installed the only one tool should be visible
            if (this.ViewModel.SafeVelocityMonitoringInstalled == false)
                return new ReadOnlyCollection<ISafetyTool>(toolList.ToList());
            else
                return new ReadOnlyCollection<ISafetyTool>(
                    toolList.Where(t => t == toolList.First()).ToList());
        }

        /// <summary>
        /// Reloads the parameter object like a safeoperation for example.
        /// </summary>
        private void ReloadParameterObject()
        {
            this.UpdateParameterObject(this.parameterAccess, this.metadataAccess, true, true);
        }

        /// <summary>
        /// Resets the tool loggers.
        /// </summary>
        private void ResetToolLoggingOnSave()
        {
            // Tools that are not IDynamicSafetyTool are skipped.
            foreach (ISafetyTool item in this.Tools)
                (item as IDynamicSafetyTool)?.ClearToolParameterChangedEntry();
        }

        /// <summary>
        /// Handles the finished safety-save.
        /// </summary>
        private void SafetyConfigSavedHandler(object theSender, EventArgs args)
        {
            // After a save, each tool's next change starts a new change log entry.
            this.ResetToolLoggingOnSave();
        }

        #endregion methods
    }
}
