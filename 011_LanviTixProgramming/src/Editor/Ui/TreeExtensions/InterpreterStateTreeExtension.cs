/*
 * Attaches interpreter-state content and a brush override to each tree node whose source is a
 * routine or a statement, and keeps them current while the program runs in the debugger. The
 * constructor resolves the debug scope for the program's interpreter type, takes a first snapshot
 * of its state with UpdateValues, and then subscribes to call-stack, interpreter-state and theme
 * events. Each debug event retakes the snapshot and refreshes every tracked content and override,
 * while a theme change clears the cached theme flag. The content and override objects receive this
 * instance, so they can read the snapshot properties and CurrentResources. AddNode and RemoveNode
 * keep the per-node dictionaries and expansion subscriptions in step, and Dispose detaches every
 * handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using LanviTix.Programming.Editor.Ui.Debugger;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Debugging;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Tree;
using BelneVel.KrlController.Core;
using TelveVo.Create3D;
using Color = System.Windows.Media.Color;

namespace LanviTix.Programming.Editor.Ui.TreeExtensions
{
    internal class InterpreterStateTreeExtension : ITreeExtension, IDisposable
    {
        private readonly DataTemplate interpreterStateTemplate;
        /// <summary>
        /// Content per node, kept so RefreshNodes and RefreshNode can reach it; Dictionary.Add
        /// throws on a duplicate key, so a node can hold at most one entry.
        /// </summary>
        private readonly Dictionary<IExtensibleNode, InterpreterStateContent> additionalContents;
        private readonly Dictionary<IExtensibleNode, InterpreterStateBrushOverride> brushOverrides;
        private readonly IInterpreterDebugScope debugScope;
        /// <summary>
        /// Nodes whose PropertyChanged event this instance has subscribed to, kept so RemoveNode
        /// and Dispose unsubscribe exactly those nodes and no others.
        /// </summary>
        private readonly HashSet<IExtensibleNode> propertyChangedRegisteredNodes = new HashSet<IExtensibleNode>();

        /// <summary>
        /// Shared by every instance and created lazily on first read by DarkThemeResource or
        /// LightThemeResource.
        /// </summary>
        private static IDebuggerVisualizeResources darkThemeResource;
        private static IDebuggerVisualizeResources lightThemeResource;

        private bool disposed;
        /// <summary>
        /// Cached theme result; null means it has not been computed yet or was cleared by a theme
        /// change, so the next read of IsDarkTheme recomputes it.
        /// </summary>
        private bool? isDarkTheme;

        public InterpreterStateTreeExtension(IManagedProgram managedProgram, IRobotDebugScope robotDebugScope, DataTemplate interpreterStateTemplate)
        {
            Program = managedProgram;
            this.interpreterStateTemplate = interpreterStateTemplate;

            var interpreterType = robotDebugScope.GetInterpreterType(managedProgram);
            debugScope = robotDebugScope.GetInterpreterDebugScope(interpreterType);
            additionalContents = new Dictionary<IExtensibleNode, InterpreterStateContent>();
            brushOverrides = new Dictionary<IExtensibleNode, InterpreterStateBrushOverride>();

            // The snapshot is taken before subscribing, so the debug properties are filled even if
            // no event fires before nodes are added.
            UpdateValues();

            debugScope.CallStackChanged += OnCallStackChanged;
            debugScope.InterpreterStateChanged += OnInterpreterStateChanged;
            ApplicationTheme.ThemeChanged += OnThemeChanged;
        }

        public int Priority
        {
            get { return 10; }
        }

        #region Node management

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "False positive: the parameters is checked in the parent scope.")]
        public void AddNode(ITreeExtensionContext context)
        {
            // Only routine and statement sources produce content and an override; for any other
            // source both factories return null and the node is left unchanged.
            var content = CreateAdditionalContent(context.Node);
            if (content != null)
            {
                context.AddContent(content);
                // Throws if the same node is added again without a RemoveNode call in between.
                additionalContents.Add(context.Node, content);
            }

            var brushOverride = CreateBrushOverride(context.Node);
            if (brushOverride != null)
            {
                context.AddBrushOverride(brushOverride);
                brushOverrides.Add(context.Node, brushOverride);
            }

            // Subscribes only when something was attached, so that expanding or collapsing the
            // node refreshes just that node.
            if (brushOverride != null || content != null)
            {
                context.Node.PropertyChanged += OnNodePropertyChanged;
                propertyChangedRegisteredNodes.Add(context.Node);
            }
        }
        /// <summary>
        /// Every removal is guarded by a lookup, so removing a node that was never added, or was
        /// already removed, does nothing.
        /// </summary>
        public void RemoveNode(IExtensibleNode node)
        {
            if (additionalContents.ContainsKey(node))
            {
                additionalContents.Remove(node);
            }

            if (brushOverrides.ContainsKey(node))
            {
                brushOverrides.Remove(node);
            }

            if (propertyChangedRegisteredNodes.Contains(node))
            {
                propertyChangedRegisteredNodes.Remove(node);
                node.PropertyChanged -= OnNodePropertyChanged;
            }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Program and theme

        public IManagedProgram Program { get; }

        public IDebuggerVisualizeResources CurrentResources
        {
            get
            {
                // Chooses between the two static resource sets using the cached theme flag, which
                // is computed on first use.
                return IsDarkTheme
                    ? DarkThemeResource
                    : LightThemeResource;
            }
        }

        #endregion

        #region Debug properties

        public InterpreterState? InterpreterState { get; private set; }

        public ICallStack CallStack { get; private set; }

        public IProgramCallStack ProgramCallStack { get; private set; }

        public bool IsProgramInCallStack { get; private set; }

        public bool ContainsMotionStep { get; private set; }

        private static IDebuggerVisualizeResources DarkThemeResource
        {
            get { return darkThemeResource ?? (darkThemeResource = new DarkThemeDebuggerVisualizeResources()); }
        }

        private static IDebuggerVisualizeResources LightThemeResource
        {
            get { return lightThemeResource ?? (lightThemeResource = new LightThemeDebuggerVisualizeResources()); }
        }

        private bool IsDarkTheme
        {
            get
            {
                // The theme is computed once and reused until OnThemeChanged resets the cache.
                if (!isDarkTheme.HasValue)
                {
                    isDarkTheme = ComputeIsDarkTheme();
                }

                return isDarkTheme.Value;
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// This method is called from the IDisposable.Dispose.
        /// When disposing == false, all unmanaged resources should be released but not managed ones.
        /// And when (disposing == true), all resources can be released.
        /// </summary>
        /// <param name="disposing">Specifies whether managed objects should be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Handlers are detached only on the first explicit dispose; disposed is set in either
            // case, so later calls do nothing.
            if (!disposed && disposing)
            {
                ApplicationTheme.ThemeChanged -= OnThemeChanged;
                debugScope.CallStackChanged -= OnCallStackChanged;
                debugScope.InterpreterStateChanged -= OnInterpreterStateChanged;

                foreach (var node in propertyChangedRegisteredNodes)
                {
                    node.PropertyChanged -= OnNodePropertyChanged;
                }

                propertyChangedRegisteredNodes.Clear();
            }

            disposed = true;
        }

        /// <summary>
        /// Infers the theme from the foreground colour: a light foreground implies a dark
        /// background. With no current Application it returns false and the light resources are
        /// used.
        /// </summary>
        private static bool ComputeIsDarkTheme()
        {
            var application = Application.Current;
            if (application != null)
            {
                // FindResource throws when the key cannot be found, and the cast requires the
                // resource to be a Color.
                var color = (Color)application.FindResource("ThemeFgColor");

                // computes the brightness of the theme: if the RGB values are all bigger
                // the theme has bright foreground and thus a dark theme is used.
                var darkScore = 0;
                if (color.R > 128)
                {
                    darkScore++;
                }

                if (color.G > 128)
                {
                    darkScore++;
                }

                if (color.B > 128)
                {
                    darkScore++;
                }

                // At least two of the three channels must be strictly above 128. For example,
                // (200, 200, 100) scores 2 and counts as dark, while (200, 128, 100) scores 1 and
                // counts as light.
                return darkScore >= 2;
            }

            return false;
        }

        private void OnThemeChanged(object sender, ThemeChangedEventArgs e)
        {
            // Clearing the cache first ensures that contents reading CurrentResources during the
            // refresh get resources for the new theme.
            isDarkTheme = null;
            RefreshNodes();
        }

        private void OnNodePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only expansion changes trigger a refresh; all other node property changes are
            // ignored.
            if (e.PropertyName == nameof(IExtensibleNode.IsExpanded))
            {
                RefreshNode((IExtensibleNode)sender);
            }
        }

        private InterpreterStateContent CreateAdditionalContent(IExtensibleNode node)
        {
            switch (node.Source)
            {
                case IRoutine routine:
                    // The flag tells whether this routine is the original program's main routine,
                    // compared by reference rather than by value.
                    return new InterpreterStateContent(node, routine, ReferenceEquals(routine, Program.OriginalProgram.MainRoutine), this)
                    {
                        DataTemplate = interpreterStateTemplate
                    };

                case IStatement statement:
                    return new InterpreterStateContent(node, statement, this)
                    {
                        DataTemplate = interpreterStateTemplate
                    };
            }

            return null;
        }

        private InterpreterStateBrushOverride CreateBrushOverride(IExtensibleNode node)
        {
            switch (node.Source)
            {
                case IRoutine routine:
                    return new InterpreterStateBrushOverride(routine, node, this);

                case IStatement statement:
                    return new InterpreterStateBrushOverride(statement, node, this);
            }

            return null;
        }

        /// <summary>
        /// Retakes the snapshot before refreshing, so every content reads the same, current values.
        /// </summary>
        private void OnInterpreterStateChanged(object sender, EventArgs e)
        {
            UpdateValues();
            RefreshNodes();
        }

        private void OnCallStackChanged(object sender, EventArgs e)
        {
            UpdateValues();
            RefreshNodes();
        }

        private void UpdateValues()
        {
            InterpreterState = debugScope.InterpreterState;
            CallStack = debugScope.CallStack;
            ProgramCallStack = debugScope.ProgramCallStack;

            // With no program call stack, both flags are false, whatever CallStack holds.
            if (ProgramCallStack == null)
            {
                IsProgramInCallStack = false;
                ContainsMotionStep = false;
            }
            else
            {
                IsProgramInCallStack = CallStack.ContainsProgram(Program);
                // True when the motion step differs from the current step; the static Equals
                // counts two null steps as equal, so that case gives false.
                ContainsMotionStep = !Equals(CallStack.MotionStep, CallStack.CurrentStep);
            }
        }

        /// <summary>
        /// Refreshes every tracked node, for changes that affect the whole tree.
        /// </summary>
        private void RefreshNodes()
        {
            // Updating additional contents:
            foreach (var content in additionalContents.Values)
            {
                content.Refresh();
            }

            // Updating brush overrides:
            foreach (var brushOverride in brushOverrides.Values)
            {
                brushOverride.Refresh();
            }
        }

        /// <summary>
        /// Refreshes one node; a node that is not tracked is ignored.
        /// </summary>
        private void RefreshNode(IExtensibleNode node)
        {
            // ReSharper disable once SuggestVarOrType_BuiltInTypes
            if (additionalContents.TryGetValue(node, out var content))
            {
                content.Refresh();
            }

            // ReSharper disable once SuggestVarOrType_BuiltInTypes
            if (brushOverrides.TryGetValue(node, out var brushOverride))
            {
                brushOverride.Refresh();
            }
        }

        #endregion
    }
}
