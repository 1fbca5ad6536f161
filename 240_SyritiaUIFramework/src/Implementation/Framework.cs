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
    [SyritiaComponentConfiguration(ControlBarsSectionName, typeof(ControlBarConfiguration))]
    [SyritiaComponentConfiguration(ContextMenusSectionName, typeof(ContextMenuConfiguration))]
    public abstract class Framework : SyritiaComponent, IUIFramework2, ISyritiaCommandManager, IServiceProvider
    {
        public const string ConfigurationSectionName = "Syritia.UIFramework";

        /// <summary>
        /// The configuration section listing the control bars the user interface creates at start.
        /// </summary>
        public const string ControlBarsSectionName = "Syritia.UIFramework.ControlBars";

        /// <summary>
        /// The configuration section listing the named context menus and their commands.
        /// </summary>
        public const string ContextMenusSectionName = "Syritia.UIFramework.ContextMenus";

        private readonly Dictionary<string, IContext> contexts = new Dictionary<string, IContext>(StringComparer.Ordinal);
        private readonly Dictionary<string, CommandInfo> commandInfos = new Dictionary<string, CommandInfo>(StringComparer.Ordinal);
        private object selectedObject;
        private ContextMenuManager contextMenuManager;
        private ProgressSink progress;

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

        public IDictionary<string, IControlBarFrame2> ControlBarFrameDictionary { get; } = new ControlBarFrameDictionary();

        public IControlBarFrame2 CurrentControlBar { get; protected set; }

        public IEditorFrame2 CurrentEditor { get; protected set; }

        /// <summary>
        /// Gets the open editors; an editor frame is added when it is opened.
        /// </summary>
        public IList<IEditorFrame2> Editors { get; } = new List<IEditorFrame2>();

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

        /// <summary>
        /// Reads the configuration and serves the common resources to <see cref="Syritia.UIFramework.CommonResourceService"/>.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.Configuration = this.ConfigurationService?.ReadConfiguration(ConfigurationSectionName) as UIFrameworkConfiguration;
            Syritia.UIFramework.CommonResourceService.Current = this.CommonResourceService;
            if (this.ComponentFramework != null)
            {
                this.ComponentFramework.StartupCompleted += (sender, e) => this.CreateControlBars();
            }
        }

        public abstract void Close();

        public bool CloseEditors(IEnumerable<IEditorFrame2> editors)
        {
            foreach (IEditorFrame2 editor in editors.ToList())
            {
                editor.Close();
            }

            return editors.All(e => !this.Editors.Contains(e));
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

        /// <summary>
        /// Finds the provider listed for the document type in "Syritia.Documents.DocumentProviders"
        /// (space-separated types, dot and case ignored), reads the document through it and has the
        /// editor factory of that component create the editor, which opens its window through
        /// <see cref="OpenEditorWindow"/>.
        /// </summary>
        /// <exception cref="InvalidOperationException">No provider is configured for the type, or the
        /// configured component is no document provider and editor factory.</exception>
        public IEditorFrame2 OpenEditor(string documentType, Uri uri, bool writeAccess)
        {
            var component = this.FindDocumentComponent(documentType, out string type);
            var provider = component as Syritia.Documents.IDocumentProvider2;
            var factory = component as IEditorFactory2;
            if (provider == null || factory == null)
            {
                throw new InvalidOperationException("The component configured for '" + documentType + "' is no document provider and editor factory.");
            }

            object data = provider.OpenDocument(uri, type, writeAccess, out bool writeAccessAllowed);
            var document = new UriDocument(uri, type, data, !writeAccessAllowed, provider);
            return this.CreateEditor(factory, type, document);
        }

        /// <summary>
        /// Shows a document the caller made (no provider reads it) through the editor factory configured
        /// for the document type in "Syritia.Documents.DocumentProviders".
        /// </summary>
        /// <exception cref="InvalidOperationException">No editor factory is configured for the type.</exception>
        public IEditorFrame2 OpenEditor(string documentType, Syritia.Documents.IDocument2 document)
        {
            var factory = this.FindDocumentComponent(documentType, out string type) as IEditorFactory2
                          ?? throw new InvalidOperationException("The component configured for '" + documentType + "' is no editor factory.");
            return this.CreateEditor(factory, type, document);
        }

        private IEditorFrame2 CreateEditor(IEditorFactory2 factory, string type, Syritia.Documents.IDocument2 document)
        {
            IEditorFrame2 frame = factory.CreateEditor(type, document);
            if (frame is EditorFrame editorFrame && editorFrame.Document == null)
            {
                editorFrame.Document = document;
            }

            return frame;
        }

        private object FindDocumentComponent(string documentType, out string type)
        {
            string wanted = documentType.TrimStart('.');
            // The configuration service answers a section of this type with its first entry, a list type with an array.
            object section = this.ConfigurationService?.ReadConfiguration("Syritia.Documents.DocumentProviders");
            var providers = section as Syritia.Documents.DocumentProviderConfiguration[]
                            ?? (section is Syritia.Documents.DocumentProviderConfiguration single ? new[] { single } : null);
            string found = null;
            var configuration = providers?.FirstOrDefault(pc => (found = pc.DocumentTypes?.Split(' ')
                .FirstOrDefault(t => string.Equals(t.TrimStart('.'), wanted, StringComparison.OrdinalIgnoreCase))) != null);
            type = found;
            if (configuration == null)
            {
                throw new InvalidOperationException("No document provider is configured for the document type '" + documentType + "'.");
            }

            return this.ComponentFramework?.GetComponent(configuration.Provider);
        }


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

        IEnumerable<IEditorFrame2> IUIFramework.Editors
        {
            get
            {
                return this.Editors.ToArray();
            }
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return this.InternalGetService(serviceType);
        }

        /// <summary>
        /// Makes the editor the current editor and the focused window.
        /// </summary>
        internal void OnEditorActivated(IEditorFrame2 editor)
        {
            if (this.CurrentEditor != editor)
            {
                this.CurrentEditor = editor;
                this.CurrentEditorChanged?.Invoke(this, EventArgs.Empty);
            }

            this.SetFocusedFrameworkWindow(editor as IFrameworkWindow2);
        }

        /// <summary>
        /// Takes the closed editor from the editors; the editor opened last before it becomes the current editor.
        /// </summary>
        internal void OnEditorClosed(IEditorFrame2 editor)
        {
            this.Editors.Remove(editor);
            if (this.CurrentEditor == editor)
            {
                IEditorFrame2 next = this.Editors.LastOrDefault();
                if (next != null)
                {
                    next.Activate();
                }
                else
                {
                    this.CurrentEditor = null;
                    this.CurrentEditorChanged?.Invoke(this, EventArgs.Empty);
                    this.SetFocusedFrameworkWindow(null);
                }
            }
        }

        internal void OnControlBarActivated(IControlBarFrame2 controlBar)
        {
            if (this.CurrentControlBar != controlBar)
            {
                this.CurrentControlBar = controlBar;
                this.CurrentControlBarChanged?.Invoke(this, EventArgs.Empty);
            }

            this.SetFocusedFrameworkWindow(controlBar);
        }

        /// <summary>
        /// Creates the frame that shows a configured control bar with its control.
        /// </summary>
        protected abstract ControlBarFrame CreateControlBarFrame(ControlBarConfiguration configuration, object control);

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
            if (serviceType == typeof(ISyritiaContextMenuManager2))
            {
                return this.contextMenuManager ?? (this.contextMenuManager = new ContextMenuManager(this));
            }

            if (serviceType == typeof(IProgress))
            {
                return this.progress ?? (this.progress = new ProgressSink());
            }

            return serviceType.IsInstanceOfType(this) ? this : null;
        }

        /// <summary>
        /// Runs a command of a menu in the window context; a failure is reported, not thrown.
        /// </summary>
        protected internal void ExecuteCommandReported(string commandName, string windowContext)
        {
            try
            {
                this.Execute(commandName, windowContext);
            }
            catch (Exception ex)
            {
                this.ComponentFramework?.ReportUnexpectedException(ex, "Command '" + commandName + "' failed.");
            }
        }

        protected void OnApplicationClosing(CancelEventArgs e)
        {
            this.ApplicationClosing?.Invoke(this, e);
        }

        protected void OnLoaded()
        {
            this.Loaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Creates the control bars of the configuration: each control gets a site serving the framework's services
        /// under the control bar's name, its frame is listed in <see cref="ControlBarFrameDictionary"/>, then the
        /// control is initialized. A control bar that cannot be created is reported and left out.
        /// </summary>
        private void CreateControlBars()
        {
            foreach (ControlBarConfiguration configuration in this.ConfigurationService?.ReadConfiguration(ControlBarsSectionName) as ControlBarConfiguration[] ?? new ControlBarConfiguration[0])
            {
                try
                {
                    object control = Activator.CreateInstance(Type.GetType(configuration.Type, true));
                    if (control is IComponent component)
                    {
                        component.Site = new ControlBarSite(this, component, configuration.SystemName);
                    }

                    this.ControlBarFrameDictionary.Add(configuration.SystemName, this.CreateControlBarFrame(configuration, control));
                    (control as IControlBarControl)?.Initialize();
                }
                catch (Exception ex)
                {
                    this.ComponentFramework.ReportUnexpectedException(ex, "Control bar '" + configuration.SystemName + "' cannot be created.");
                }
            }
        }

        private void SetFocusedFrameworkWindow(IFrameworkWindow2 window)
        {
            if (this.FocusedFrameworkWindow != window)
            {
                this.FocusedFrameworkWindow = window;
                this.FocusedFrameworkWindowChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private Command FindCommand(string commandName)
        {
            return this.GetComponentCommands().Select(c => c.Value).FirstOrDefault(c => c.OriginalName == commandName);
        }

        /// <summary>
        /// The site of a control bar's control: its name and the services of the framework.
        /// </summary>
        private sealed class ControlBarSite : ISite
        {
            private readonly Framework framework;

            public ControlBarSite(Framework framework, IComponent component, string name)
            {
                this.framework = framework;
                this.Component = component;
                this.Name = name;
            }

            public IComponent Component { get; }

            public IContainer Container => this.framework.Container;

            public bool DesignMode => false;

            public string Name { get; set; }

            public object GetService(Type serviceType)
            {
                return this.framework.GetService(serviceType);
            }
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
