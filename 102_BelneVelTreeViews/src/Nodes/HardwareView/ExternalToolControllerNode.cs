/*
 * Represents an external tool on a device controller as a leaf node in the hardware tree. The node
 * never has children and cannot be renamed, copied, cut or dropped onto, and it is enabled only
 * while the controller holds a property named after the tool. The open, delete and reset actions
 * are command-manager commands looked up by name and cached statically. Each one runs only when
 * its state for the focused window's context includes Enabled. On composite controllers a
 * ListChanged subscription keeps the configuration flag current until Clean or unassignment
 * detaches it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.TreeViews.Nodes.HardwareView
{
    internal class ExternalToolControllerNode : LandaliaTreeBaseNode
    {
        #region Fields
        protected readonly string ToolName;
        /// <summary>
        /// Not readonly because Clean sets it to null.
        /// </summary>
        protected IDeviceController DeviceController;
        protected bool ToolHasConfiguration;
        protected readonly Command DeleteToolCommand;
        protected readonly Command OpenToolCommand;
        protected readonly Command ResetToolCommand;
        private readonly ToolWrapper toolWrapper;

        /// <summary>
        /// Shared by every instance and keyed only by command name, so a command resolved for one
        /// node is reused by all later nodes, and so is a cached null result.
        /// </summary>
        private static readonly IDictionary<string, Command> CommandNameToCommand =
            new Dictionary<string, Command>();

        #endregion

        #region Constructors

        /// <summary>
        /// Any command name may be null or empty. The matching command is then null, and the
        /// related action reports that it cannot run.
        /// </summary>
        public ExternalToolControllerNode(IDeviceController deviceController, NodeObject parentNode, string toolName,
            string openToolCommandName, string deleteToolCommandName, string resetToolCommandName,
            IOptionDescription optionDescription, bool translateToolNameForDisplay)
            : base(deviceController, parentNode)
        {
            this.DeviceController = deviceController;
            this.ToolName = toolName;
            this.TranslateToolNameForDisplay = translateToolNameForDisplay;
            this.OpenToolCommand = GetCommand(Provider, openToolCommandName);
            this.DeleteToolCommand = GetCommand(Provider, deleteToolCommandName);
            this.ResetToolCommand = GetCommand(Provider, resetToolCommandName);
            this.toolWrapper = new ToolWrapper(this);
            this.OptionDescription = optionDescription;
            // Initial value of the flag. After this, only OnCompositionListChanged updates it,
            // whether it is called from an event or from ResetConfiguration.
            this.ToolHasConfiguration = ExistsToolConfiguration(this.DeviceController, this.ToolName);
            // Only controllers implementing IComposite are watched. For any other controller the
            // flag keeps its constructed value unless ResetConfiguration re-evaluates it.
            var composite = deviceController as IComposite;
            if (composite != null)
            {
                composite.ListChanged += this.OnCompositionListChanged;
            }
        }

        #endregion

        #region Public Properties

        public override bool AllowRename
        {
            get
            {
                return false;
            }
        }

        public override string DisplayName
        {
            get
            {
                // With translation on, the text comes from the resource key made of the tool name
                // plus "ToolName", so "Probe" looks up "ProbeToolName". Otherwise the option
                // description's default name is used.
                return !this.TranslateToolNameForDisplay
                           ? this.OptionDescription.DefaultName()
                           : Resources.ResourceManager.GetString(this.ToolName + "ToolName");
            }
        }

        public override bool Enabled
        {
            get
            {
                return this.ToolHasConfiguration;
            }
        }

        public override bool HasChildren
        {
            get
            {
                return false;
            }
        }

        public override object Image
        {
            get
            {
                return Resources.ResourceManager.GetObject(this.ImageName);
            }
        }

        public override string ImageName
        {
            get
            {
                return this.ToolName + "Icon";
            }
        }

        /// <summary>
        /// Returns the wrapper rather than the controller passed to the base constructor, so
        /// consumers of Object see the tool, not the device.
        /// </summary>
        public override object Object
        {
            get
            {
                return this.toolWrapper;
            }
        }

        public override string ToolTipText
        {
            get
            {
                return string.Empty;
            }
        }
        internal IOptionDescription OptionDescription { get; }
        internal bool TranslateToolNameForDisplay { get; }
        #endregion

        #region Public Methods

        public override bool CanAdd(IDataObject dataObject, int index)
        {
            return false;
        }

        public override bool CanCopy()
        {
            return false;
        }

        public override bool CanCut()
        {
            return false;
        }

        public override bool CanDelete()
        {
            if (this.DeleteToolCommand == null)
            {
                return false;
            }

            var context = this.GetContextOfFocusedWindow();
            var state = this.DeleteToolCommand.GetCommandState(context, this.DeviceController);
            // CommandState is a flag set. The command counts as usable only when the Enabled bit
            // is present, whatever other bits are set.
            return (state & CommandState.Enabled) == CommandState.Enabled;
        }

        public bool CanResetConfiguration()
        {
            if (this.ResetToolCommand == null)
            {
                return false;
            }

            var context = this.GetContextOfFocusedWindow();
            var state = this.ResetToolCommand.GetCommandState(context, this.DeviceController);
            return (state & CommandState.Enabled) == CommandState.Enabled;
        }

        /// <summary>
        /// Re-checks CanDelete so that a null command or a disabled state makes this a no-op. The
        /// context is fetched again for the execution itself.
        /// </summary>
        public override void Delete()
        {
            if (!this.CanDelete())
            {
                return;
            }

            var context = this.GetContextOfFocusedWindow();
            this.DeleteToolCommand.Execute(context, this.DeviceController);
        }

        public override IList<System.Type> GetFilterList(object parentObject)
        {
            return null;
        }

        public override bool OnDoubleClicked()
        {
            if (this.OpenToolCommand == null)
            {
                return false;
            }

            var context = this.GetContextOfFocusedWindow();
            if ((this.OpenToolCommand.GetCommandState(context, this.DeviceController) & CommandState.Enabled) !=
                CommandState.Enabled)
            {
                return false;
            }

            // The wait cursor is shown only while the command runs. Exceptions from Execute are
            // logged and swallowed, the old cursor is restored, and the method still returns true.
            // Only a missing or disabled command returns false.
            var oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                this.OpenToolCommand.Execute(context, this.DeviceController);
            }
            catch (System.Exception ex)
            {
                DebugLogger.WriteError(ex);
            }
            Cursor.Current = oldCursor;
            return true;
        }

        public void ResetConfiguration()
        {
            if (!this.CanResetConfiguration())
            {
                return;
            }
            var context = this.GetContextOfFocusedWindow();
            this.ResetToolCommand.Execute(context, this.DeviceController);
            // Re-evaluates the configuration flag right after the command runs instead of waiting
            // for a ListChanged event. The handler never reads the arguments passed here.
            this.OnCompositionListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Returns false for a null controller, which is the state after Clean.
        /// </summary>
        internal static bool ExistsToolConfiguration(IDeviceController deviceController, string toolName)
        {
            return deviceController != null && deviceController.ContainsProperty(toolName);
        }

        /// <summary>
        /// Detaches the ListChanged handler before dropping the controller reference, because once
        /// DeviceController is null the composite can no longer be reached to remove it.
        /// </summary>
        internal override void Clean()
        {
            base.Clean();
            var composite = this.DeviceController as IComposite;
            if (composite != null)
            {
                composite.ListChanged -= this.OnCompositionListChanged;
            }
            this.DeviceController = null;
        }
        protected internal virtual IDeviceController GetPrivateDeviceController()
        {
            return null;
        }

        protected override void OnUnassignedFromTag()
        {
            var composite = this.DeviceController as IComposite;
            if (composite != null)
            {
                composite.ListChanged -= this.OnCompositionListChanged;
            }
            base.OnUnassignedFromTag();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Supplies the context for every command state query and execution. It is null when no
        /// framework window has focus.
        /// </summary>
        protected object GetContextOfFocusedWindow()
        {
            var framework = this.Provider.UIFramework;
            var focusedWindow = framework.FocusedFrameworkWindow;
            return focusedWindow == null ? null : focusedWindow.WindowContext;
        }

        /// <summary>
        /// Commands come from the provider site's ISyritiaCommandManager service. If the manager is
        /// missing, null is returned without caching, so a later call retries. If the manager lacks
        /// the command, null is cached and that name is never looked up again.
        /// </summary>
        private static Command GetCommand(IComponent provider, string commandName)
        {
            if (string.IsNullOrEmpty(commandName))
            {
                return null;
            }

            if (CommandNameToCommand.ContainsKey(commandName))
            {
                return CommandNameToCommand[commandName];
            }

            var commandManger = provider.Site.GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager;
            if (commandManger == null)
            {
                return null;
            }

            CommandNameToCommand[commandName] = commandManger.Contains(commandName)
                                                    ? commandManger.GetCommandInfo(commandName).Command
                                                    : null;
            return CommandNameToCommand[commandName];
        }

        /// <summary>
        /// Ignores its arguments and recomputes whether the tool's property exists. A DisplayName
        /// change is raised only when the flag actually flips, so ordinary list edits produce no
        /// notification.
        /// </summary>
        private void OnCompositionListChanged(object o, ListChangedEventArgs args)
        {
            var toolConfigurationExists = ExistsToolConfiguration(this.DeviceController, this.ToolName);
            if (toolConfigurationExists == this.ToolHasConfiguration) return;
            this.ToolHasConfiguration = toolConfigurationExists;
            this.OnPropertyChanged(this, new PropertyChangedEventArgs("DisplayName"));
        }
        #endregion

        /// <summary>
        /// Lightweight view over the owning node, exposed as its Object. It reads the owner's
        /// fields live, so ConfigurationAvailable follows every flag change without being rebuilt.
        /// </summary>
        internal class ToolWrapper
        {
            private readonly ExternalToolControllerNode owner;

            public ToolWrapper(ExternalToolControllerNode owner)
            {
                this.owner = owner;
            }

            public bool ConfigurationAvailable
            {
                get { return this.owner.ToolHasConfiguration; }
            }

            public string Name
            {
                get { return this.owner.ToolName; }
            }

            internal ExternalToolControllerNode Owner
            {
                get { return this.owner; }
            }
        }
    }
}
