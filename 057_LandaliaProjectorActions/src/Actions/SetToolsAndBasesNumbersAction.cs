namespace Landalia.Projector.Actions.Actions
{
    using System;

    using Landalia.Logging;
    using Landalia.Projector.ActionsCore;
    using Landalia.Projector.ActionsCore.DeviceControllerActions;

    using JetBrains.Annotations;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
    using BelneVel.ToolBaseManagement.FileHandling;

    using ILogger = Landalia.Logging.ILogger;

    /// <summary>
    /// Handles the actual updating of indexes for manual created tools and bases.
    /// </summary>
    public class SetToolsAndBasesNumbersAction : ISetToolsAndBasesNumbersAction
    {
        #region Private fields
        private readonly ILogger logger = LoggerFactory.GetLogger<SetToolsAndBasesNumbersAction>();

        /// <summary>
        /// Gets the project specific tool base manager.
        /// </summary>
        [NotNull]
        private readonly IToolBaseManagement toolBaseManagement;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SetToolsAndBasesNumbersAction"/> class.
        /// </summary>
        /// <param name="toolBaseManagement">The tool base management for a project.</param>
        public SetToolsAndBasesNumbersAction([NotNull] IToolBaseManagement toolBaseManagement)
        {
            if (toolBaseManagement == null)
            {
                throw new ArgumentNullException(nameof(toolBaseManagement));
            }

            this.toolBaseManagement = toolBaseManagement;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Executes the action with the given context.
        /// </summary>
        /// <param name="context">Context information for the generator action.</param>
        public void Execute(IGenerationContext context)
        {
            // A missing cell is not an error here; the step logs it and does nothing.
            var cell = context.Get<ICell>();
            
            if (cell == null)
            {
                this.logger.Info("Skip Tools and Bases indexes computation, since no cell exists in generation context.");
                return;
            }

            // One manager is shared by all controllers of the cell, so numbering runs through them
            // in DeviceControllers order.
            var toolBaseNumberManager = new ToolBaseNumberManager(this.toolBaseManagement);
            // Numbers are computed separately for every controller in the cell, not only for the
            // controller in the context.
            foreach (IDeviceController deviceController in cell.DeviceControllers)
            {
                this.logger.Info("Computing valid tool and base numbers for controller " + deviceController.DisplayName);
                toolBaseNumberManager.ComputeToolAndBaseNumbers(deviceController);
            }
        }
        #endregion

    }
}
