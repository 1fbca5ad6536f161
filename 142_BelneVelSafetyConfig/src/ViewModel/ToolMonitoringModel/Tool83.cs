namespace BelneVel.SafetyConfig.ViewModel.ToolMonitoringModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;

    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.Common;
    using BelneVel.SafetyConfig.SafeGridParameters;
    using BelneVel.SafetyConfig.ViewModel.Interfaces;
    using BelneVel.SafetyConfig.ViewModel.Model;
    using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;
    using BelneVel.SafetyConfig.ViewModel.ValueData;

    /// <summary>
    /// The view model representing a tool within a tool monitoring.
    /// </summary>
    internal class Tool83 : ParameterDataObject, INamedObject, ISafetyTool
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
        /// Protocol entry of the tool
        /// </summary>
        private ProtocolEntry toolParameterChangedEntry;

        /// <summary>
        /// Information about the safety-related parameters of the tool.
        /// </summary>
        private readonly IToolParameter toolParam = new ToolParameter83(null);

        /// <summary>
        /// Information about the safety-related parameters of the tool spheres.
        /// </summary>
        private readonly IToolSphereParameter toolSphereParam = new ToolSphereParameter83(null);

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Tool83"/> class.
        /// </summary>
        ///
        /// <param name="viewModel">
        ///     The view model - needs an Syritia->AppFramework instance for lifetime management.
        /// </param>
        ///
        /// <param name="toolNumber">
        ///     The index of the the tool.
        /// </param>
        ///
        /// <exception cref="ArgumentNullException">
        /// viewModel is null.
        /// parameterAccess is null
        /// logger is null.
        /// </exception>
        internal Tool83(ISafetyConfigBaseVM viewModel, uint toolNumber, IToolLogger logger, IParameterAccess parameterAccess)
            : base(viewModel)
        {
            if (viewModel == null)
                throw new ArgumentNullException("viewModel");

            if (logger == null)
                throw new ArgumentNullException("logger");

            if (parameterAccess == null)
                throw new ArgumentNullException("parameterAccess");

            // The invariant culture keeps the default-name suffix independent of the UI language.
            CultureInfo culture = CultureInfo.InvariantCulture;
            // The name index is zero-based: tool 1 uses entry 0. The limit of 24 characters is
            // checked in ErrorCheckFunction.
            this.NameValue = new StringValueData(
                this,
                this.toolParam.NameId,
                viewModel.Resources,
                "ToolDefaultName",
                toolNumber.ToString(culture),
                this.ErrorCheckFunction,
                (int)toolNumber - 1,
                this.OnToolParameterChanged,
                MaxToolNameLength);

            this.Activation = new EnumValueData(this, this.toolParam.GetActivationId(toolNumber), false, this.OnToolParameterChanged);
            this.TcpX = new DoubleValueData(this, this.toolParam.GetTcpXId(toolNumber), false, this.OnToolParameterChanged);
            this.TcpY = new DoubleValueData(this, this.toolParam.GetTcpYId(toolNumber), false, this.OnToolParameterChanged);
            this.TcpZ = new DoubleValueData(this, this.toolParam.GetTcpZId(toolNumber), false, this.OnToolParameterChanged);
            // ToolNumber must be set before CreateSpheres, which builds the sphere parameter ids
            // from it.
            this.ToolNumber = toolNumber;

            this.logger = logger;

            // create the spheres
            this.CreateSpheres(viewModel, parameterAccess);
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        /// Gets the name of the current tool.
        /// </summary>
        public string Name => this.NameValue != null ? this.NameValue.Value : string.Empty;

        /// <summary>
        /// Gets the indicator for tool activation. (MA_MD_TOOL_IS_ACTIVATED)
        /// </summary>
        public IEnumValueData Activation { get; internal set; }

        /// <summary>
        /// Gets the number of the current tool.
        /// </summary>
        public uint ToolNumber { get; }

        /// <summary>
        /// Gets a value indicating whether the tool is the default tool defined through it's index.
        /// </summary>
        /// <returns>
        /// <value>True<value> if the view model represents the default tool, otherwise <value>false</value>.
        /// </returns>
        public bool IsDefaultTool => this.ToolNumber == 1u;

        /// <summary>
        /// Gets the (custom) name of the tool. (MA_MD_TOOL_NAME)
        /// </summary>
        public ITypedValueData<string> NameValue { get; internal set; }

        /// <summary>
        /// Gets the static spheres of the tool.
        /// </summary>
        public ReadOnlyCollection<ISafetyToolSphere> Spheres { get; internal set; }

        /// <summary>
        /// Gets the tcp x value (MA_MD_TOOL_TCP_X)
        /// </summary>
        public IDoubleValueData TcpX { get; internal set; }

        /// <summary>
        /// Gets the tcp y value (MA_MD_TOOL_TCP_Y)
        /// </summary>
        public IDoubleValueData TcpY { get; internal set; }

        /// <summary>
        /// Gets the tcp z value (MA_MD_TOOL_TCP_Z)
        /// </summary>
        public IDoubleValueData TcpZ { get; internal set; }

        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// Clears the protocol entry of the tool and the logger.
        /// </summary>
        public void ClearToolParameterChangedEntry()
        {
            // The next change after a save adds a new change log entry instead of updating the
            // saved one.
            this.toolParameterChangedEntry = null;
            this.logger.ClearLogMessagesOnSave();
        }

        #endregion Public Methods and Operators

        #region Methods

        /// <summary>
        /// Creates or updates the sphere change log.
        /// </summary>
        private void CreateOrUpdateLog(string logMessage)
        {
            if (string.IsNullOrEmpty(logMessage))
                return; // if nothing to log, don't!

            string messageKey = "ChangeLog_ToolCumulativeChangeLogMessage";
            string[] messageParams = {this.ToolNumber.ToString(), logMessage};

            // Initialize toolParameterChangedEntry
            if (this.toolParameterChangedEntry == null)
            {
                // One entry per tool until it is cleared on save. Later changes overwrite that
                // entry's key and parameters, for example {"2", text} for tool 2.
                this.toolParameterChangedEntry = this.MetadataAccess.ChangeLog.Add(messageKey, messageParams);
            }
            else
            {
                // update the protocol entry
                this.toolParameterChangedEntry.MessageKey = messageKey;
                this.toolParameterChangedEntry.MessageParams = messageParams;
                this.MetadataAccess.ChangeLog.Update(this.toolParameterChangedEntry);
            }
        }

        /// <summary>
        /// Creates the static spheres for the current tool.
        /// </summary>
        private void CreateSpheres(ISafetyConfigBaseVM viewModel, IParameterAccess parameterAccess)
        {
            List<ISafetyToolSphere> sphereList = new List<ISafetyToolSphere>();

            uint sphereNumber = 0;
            // Sphere numbers start at 1 because of the pre-increment, and probing stops at the
            // first number with no center-X parameter. If spheres 1 to 4 exist and 5 does not, the
            // tool gets 4 spheres; if sphere 1 is missing, it gets none.
            while (parameterAccess.ParentDevice.Description.GetParameterById(this.toolSphereParam.GetCenterXId(this.ToolNumber,++sphereNumber)) != null)
            {
                // Each sphere reports its parameter edits to this tool's change log.
                ToolSphere83 newSphere = new ToolSphere83(viewModel, this, sphereNumber);
                newSphere.SphereChanged += this.OnSphereParameterChanged;
                sphereList.Add(newSphere);
            }

            // The sphere list is fixed after construction.
            this.Spheres = sphereList.AsReadOnly();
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

            return null;
        }

        /// <summary>
        /// Handling the "sphere parameter changed" event.
        /// </summary>
        private void OnSphereParameterChanged(object senderObject, EventArgs args)
        {
            if (!this.ParameterAccess.LogChanges)
                return;

            // The changed sphere is passed to the logger as the sender.
            this.CreateOrUpdateLog(this.logger.LogSphereChanged(senderObject));
        }

        /// <summary>
        /// Handling the "tool parameter changed" event.
        /// </summary>
        private void OnToolParameterChanged(object senderObject, EventArgs args)
        {
            if (!this.ParameterAccess.LogChanges)
                return;

            this.CreateOrUpdateLog(this.logger.LogToolParameterChanged(senderObject));
        }

        #endregion Methods
    }
}
