/*
 * Build step that publishes a device controller as the UI framework's active-controller context
 * value. Run first reports the step to the build run. It then gets IUIFramework2 from the service
 * provider and, if there is one, passes the controller to SetContext through
 * TheApplication.Synchronize. When no UI framework service is available, the step still reports
 * progress but sets no context.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration.Contracts;
using BelneVel.CodeGeneration.Properties;

namespace BelneVel.CodeGeneration
{
    /// <summary>
    /// Sets the <see cref="IDeviceController"/> to active to guarantee its build steps running in the user interface thread.
    /// </summary>
    public class ActivateControllerStep : IBuildStep
    {
        /// <summary>
        /// The name of the active controller context.
        /// </summary>
        private const string ActiveControllerContextName = "BelneVel.ActiveDeviceController";

        /// <summary>
        /// Cached result of the service lookup, filled on first access through UiFramework.
        /// </summary>
        private IUIFramework2 uiFramework;

        /// <summary>
        /// Both arguments are required; a null for either throws ArgumentNullException before any
        /// field is set.
        /// </summary>
        public ActivateControllerStep([NotNull]IServiceProvider serviceProvider, [NotNull]IDeviceController controller)
        {
            this.ServiceProvider = serviceProvider ?? throw new ArgumentNullException("serviceProvider");
            this.Controller = controller ?? throw new ArgumentNullException("controller");
        }

        public BuildContext Context { get; set; }

        /// <summary>
        /// Gets or sets the controller that has to be activated.
        /// </summary>
        public IDeviceController Controller { get; set; }

        /// <summary>
        /// Fixed weight of 10, the same figure Run passes to EnterNextStep.
        /// </summary>
        public int PrecentualWeight
        {
            get
            {
                return 10;
            }
        }

        /// <summary>
        /// Gets or sets the service provider.
        /// </summary>
        /// <value>The service provider.</value>
        public IServiceProvider ServiceProvider { get; private set; }

        public string Title
        {
            get
            {
                return Resources.Activation;
            }
        }

        public string Message
        {
            get
            {
                // The controller is inserted through its string form into the resource format
                // text.
                return string.Format(Resources.ActivateControllerMessage, this.Controller);
            }
        }

        /// <summary>
        /// A null lookup result is not cached, so every access retries GetService until the service
        /// is registered.
        /// </summary>
        private IUIFramework2 UiFramework
        {
            get
            {
                if (this.uiFramework == null)
                {
                    this.uiFramework = this.ServiceProvider.GetService(typeof(IUIFramework2)) as IUIFramework2;
                }

                return this.uiFramework;
            }
        }

        public void Run(IBuildRun buildRun)
        {
            // Progress is reported before activation, so the step shows up in the build run even
            // when activation is skipped.
            buildRun.EnterNextStep(this.Title, this.Message, 10);
            this.ActivateController(this.Controller);
        }

        private void ActivateController(IDeviceController controller)
        {
            // Without the UI framework service there is no context to write, so the step ends
            // here.
            if (this.UiFramework == null)
            {
                // possible in monitoring mode
                return;
            }

            // SetContext is not called directly but handed with the controller to
            // TheApplication.Synchronize, which invokes it with that argument.
            TheApplication.Synchronize<IDeviceController>(this.SetContext, controller);
        }

        #pragma warning disable S1450, S1144
        /// <summary>
        /// Referenced only as the delegate passed to Synchronize, hence the unused-member
        /// suppressions.
        /// </summary>
        [SuppressMessage("Style", "IDE0051", Justification = "Used with delegate")]
        private void SetContext(IDeviceController controller)
        {
            // Overwrites any controller previously stored under the same context name.
            this.UiFramework.GetContext(ActiveControllerContextName).Value = controller;
        }
        #pragma warning restore S1450, S1144

        /// <summary>
        /// Fixed label that does not include the controller's name.
        /// </summary>
        public override string ToString()
        {
            return "Activate controller";
        }
    }
}
