using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.Components.Design;

namespace Syritia.UIFramework.Implementation
{
    /// <summary>
    /// What every user interface of the component framework shares: contexts, selection, jumps and the command
    /// manager over the commands of the components. The configuration section "Syritia.UIFramework" gives the
    /// application name.
    /// </summary>
    [SyritiaComponentConfiguration(ConfigurationSectionName, typeof(UIFrameworkConfiguration))]
    public abstract class Framework : SyritiaComponent, IUIFramework2, ISyritiaCommandManager, IServiceProvider
    {
        public const string ConfigurationSectionName = "Syritia.UIFramework";

        private readonly Dictionary<string, IContext> contexts = new Dictionary<string, IContext>(StringComparer.Ordinal);
        private readonly Dictionary<string, CommandInfo> commandInfos = new Dictionary<string, CommandInfo>(StringComparer.Ordinal);
        private object selectedObject;

        public event CancelEventHandler ApplicationClosing;

        public event EventHandler CurrentControlBarChanged;

        public event EventHandler CurrentEditorChanged;

        public event EventHandler FocusedFrameworkWindowChanged;

        public event EventHandler Loaded;

        public event EventHandler SelectedObjectChanged;

        public UIFrameworkConfiguration Configuration { get; private set; }

        public string ApplicationName
        {
            get
            {
                return this.Configuration?.ApplicationName ?? Application.ProductName;
            }
        }

        public IDictionary<string, IControlBarFrame2> ControlBarFrameDictionary { get; } = new Dictionary<string, IControlBarFrame2>();

        public IControlBarFrame2 CurrentControlBar { get; protected set; }

        public IEditorFrame2 CurrentEditor { get; protected set; }

        public IEnumerable<IEditorFrame2> Editors
        {
            get
            {
                return this.EditorFrames.ToArray();
            }
        }

        public IFrameworkWindow2 FocusedFrameworkWindow { get; protected set; }

        public object SelectedObject
        {
            get
            {
                return this.selectedObject;
            }

            set
            {
                this.selectedObject = value;
                this.SelectedObjectChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool SolutionModified { get; set; }

        public string SolutionName { get; set; }

        public ISyritiaStatusBarPanelCollection2 StatusBarPanels { get; protected set; }

        public virtual string StatusText { get; set; }

        public abstract object UIParent { get; }

        protected List<IEditorFrame2> EditorFrames { get; } = new List<IEditorFrame2>();

        /// <summary>
        /// Reads the configuration and serves the common resources to <see cref="Syritia.UIFramework.CommonResourceService"/>.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.Configuration = this.ConfigurationService?.ReadConfiguration(ConfigurationSectionName) as UIFrameworkConfiguration;
            Syritia.UIFramework.CommonResourceService.Current = this.CommonResourceService;
        }

        public abstract void Close();

        public bool CloseEditors(IEnumerable<IEditorFrame2> editors)
        {
            foreach (IEditorFrame2 editor in editors.ToList())
            {
                editor.Close();
            }

            return editors.All(e => !this.EditorFrames.Contains(e));
        }

        public IDisposable DisplayWaitCursor()
        {
            return new WaitCursor();
        }

        public IContext GetContext(string contextName)
        {
            lock (this.contexts)
            {
                if (!this.contexts.TryGetValue(contextName, out IContext context))
                {
                    context = new Context(contextName);
                    this.contexts.Add(contextName, context);
                }

                return context;
            }
        }

        /// <summary>
        /// Hands the destination to the first component that can resolve it.
        /// </summary>
        public void Jump(Uri destinationUri, object tag)
        {
            this.Container?.Components.OfType<IJumpResolver>().FirstOrDefault(r => r.CanJump(destinationUri))?.JumpTo(destinationUri, tag);
        }

        public abstract IEditorFrame2 OpenEditorWindow(string documentType, object editorControl);

        public bool Contains(string commandName)
        {
            return this.GetCommandInfo(commandName) != null;
        }

        /// <exception cref="SyritiaCommandNotInstalledException">No component offers the command.</exception>
        public void Execute(string commandName, string windowContext, object activeWindowControl = null, params object[] parameters)
        {
            CommandInfo info = this.GetCommandInfo(commandName) ?? throw new SyritiaCommandNotInstalledException(commandName);
            info.Execute(windowContext, activeWindowControl, parameters);
        }

        /// <summary>
        /// Gets the info of a command of a component, made from the command on first use.
        /// </summary>
        public CommandInfo GetCommandInfo(string commandName)
        {
            if (commandName == null)
            {
                return null;
            }

            lock (this.commandInfos)
            {
                if (!this.commandInfos.TryGetValue(commandName, out CommandInfo info))
                {
                    Command command = this.FindCommand(commandName);
                    if (command == null)
                    {
                        return null;
                    }

                    var dynamicCommand = command as DynamicUICommand;
                    info = new CommandInfo
                    {
                        Command = command,
                        CommandType = command is CollectionCommand ? CommandType.Collection : CommandType.Support,
                        OriginalName = commandName,
                        SystemName = commandName,
                        DisplayName = dynamicCommand?.DisplayName ?? commandName,
                        ToolTipText = dynamicCommand?.ToolTipText,
                        IconName = dynamicCommand?.IconName,
                    };
                    this.commandInfos.Add(commandName, info);
                }

                return info;
            }
        }

        public CommandStates GetCommandState(string commandName, string windowContext, object activeWindowControl = null, params object[] parameters)
        {
            return this.GetCommandInfo(commandName)?.GetCommandState(windowContext, activeWindowControl, parameters) ?? CommandStates.Disabled;
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return this.InternalGetService(serviceType);
        }

        /// <summary>
        /// Gets the commands of the components, in the order of the configuration.
        /// </summary>
        protected IEnumerable<KeyValuePair<string, Command>> GetComponentCommands()
        {
            foreach (IComponent component in this.Container?.Components.Cast<IComponent>() ?? Enumerable.Empty<IComponent>())
            {
                foreach (Command command in (component as ISyritiaCommandProvider)?.Commands?.OfType<Command>() ?? Enumerable.Empty<Command>())
                {
                    if (command.OriginalName != null)
                    {
                        yield return new KeyValuePair<string, Command>(component.Site?.Name, command);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the services this user interface offers beside itself.
        /// </summary>
        protected virtual object InternalGetService(Type serviceType)
        {
            return serviceType.IsInstanceOfType(this) ? this : null;
        }

        protected void OnApplicationClosing(CancelEventArgs e)
        {
            this.ApplicationClosing?.Invoke(this, e);
        }

        protected void OnLoaded()
        {
            this.Loaded?.Invoke(this, EventArgs.Empty);
        }

        private Command FindCommand(string commandName)
        {
            return this.GetComponentCommands().Select(c => c.Value).FirstOrDefault(c => c.OriginalName == commandName);
        }

        private sealed class WaitCursor : IDisposable
        {
            private readonly Cursor previous = Cursor.Current;

            public WaitCursor()
            {
                Cursor.Current = Cursors.WaitCursor;
            }

            public void Dispose()
            {
                Cursor.Current = this.previous;
            }
        }
    }
}
