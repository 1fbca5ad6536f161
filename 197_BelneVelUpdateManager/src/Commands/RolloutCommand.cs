namespace BelneVel.UpdateManager.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Syritia.UIFramework;
    using JetBrains.Annotations;
    using BelneVel.Update.ClientUtils.RolloutManagement;
    using BelneVel.UpdateManager.RolloutManagement.ViewModels;

    /// <summary>
    /// Base class for the rollout commands.
    /// </summary>
    public abstract class RolloutCommand : Syritia.Components.Command
    {
        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RolloutCommand"/> class.
        /// </summary>
        /// <param name="uiFramework">A digital framework in which the command will operate</param>
        /// <exception cref="ArgumentNullException"><paramref name="uiFramework"/> ist <see langword="null"/></exception>
        protected RolloutCommand([NotNull] IUIFramework2 uiFramework)
        {
            if (uiFramework == null)
            {
                throw new ArgumentNullException(nameof(uiFramework));
            }

            this.UiFramework = uiFramework;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the UI framework.
        /// </summary>
        /// <value>
        /// The UI framework.
        /// </value>
        public IUIFramework2 UiFramework { get; }
        #endregion

        /// <summary>
        /// Fetches the current rollout from the digital framework.
        /// </summary>
        public static IRollout GetRollout(IUIFramework2 uiFramework)
        {
            // The cast throws InvalidCastException if the current editor is not an
            // IFrameworkWindow2.
            if (uiFramework.CurrentEditor != null
                && ((IFrameworkWindow2) uiFramework.CurrentEditor).Control != null)
            {
                // Accepts any FrameworkElement, which is broader than the UserControl check in
                // CommandMediator.
                return ((((IFrameworkWindow2) uiFramework.CurrentEditor).Control as FrameworkElement)?.DataContext as IContextDescriptor)?.Context as IRollout;
            }

            return null;
        }

        /// <summary>
        /// Fetches the currently selected rollout targets from the digital framework.
        /// </summary>
        public static List<IRolloutTarget> GetRolloutTargets(IUIFramework2 uiFramework)
        {
            // Works from the framework's selection object, not the editor's data context, so the
            // result can differ from GetSelectedRolloutTargets.
            var selection = uiFramework.SelectedObject as SelectionObject;
            if (selection == null)
            {
                return new List<IRolloutTarget>();
            }

            // A single selected target takes precedence over the multi-selection list.
            if (selection.SelectedObject is RolloutTargetViewModel target)
            {
                return new List<IRolloutTarget>{target.Target};
            }

            // Objects that are not rollout targets are dropped. A null list gives an empty result.
            var selectedTargets = selection.SelectedObjects?.OfType<RolloutTargetViewModel>();
            if (selectedTargets != null)
            {
                return new List<IRolloutTarget>(selectedTargets.Select(t => t.Target));
            }

            return new List<IRolloutTarget>();
        }

        /// <summary>
        /// Fetches the currently selected rollout targets from the digital framework.
        /// </summary>
        public static IEnumerable<IRolloutTarget> GetSelectedRolloutTargets(IUIFramework2 uiFramework)
        {
            if (uiFramework.CurrentEditor != null && ((IFrameworkWindow2) uiFramework.CurrentEditor).Control != null)
            {
                // Yields null when the data context is not a context descriptor, not an empty
                // sequence.
                return ((((IFrameworkWindow2) uiFramework.CurrentEditor).Control as FrameworkElement)?.DataContext as IContextDescriptor)
                    ?.GetSelectedObjects()
                    .OfType<IRolloutTarget>();
            }
            
            return new List<IRolloutTarget>();
        }
    }
}
