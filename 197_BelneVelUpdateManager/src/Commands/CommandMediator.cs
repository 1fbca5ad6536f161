using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.MainWindow.ViewModel;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.Commands
{
    /// <summary>
    /// Verwaltet den Zugriff auf die Schnittstellen des Updatemanagers und kapselt diesen
    /// an einer zentralen Stelle.
    /// </summary>
    internal partial class CommandMediator : ICommandMediator
    {
        #region Constructors and Destructor

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="CommandMediator"/> Klasse.
        /// </summary>
        /// <param name="uiFramework">Das UI Framework, welches vom Command anstatt des
        /// Applikations UI Frameworks genutzt werden soll</param>
        /// <exception cref="ArgumentNullException"><paramref name="uiFramework"/> ist <see langword="null"/></exception>
        public CommandMediator([NotNull] IUIFramework2 uiFramework)
        {
            if (uiFramework == null)
            {
                throw new ArgumentNullException(nameof(uiFramework));
            }

            UiFramework = uiFramework;
        }

        #endregion

        #region Implementation of ICommandMediator

        /// <summary>
        /// Wert, der angibt, ob der Benutzer gerade den Rolloutmanager verwendet.
        /// </summary>
        /// <returns><see langword="true" />, falls der aktuelle Editor ein Rollout ist, ansonsten <see langword="false" /></returns>
        public bool IsRolloutManager()
        {
            // True only when the data context is a context descriptor that holds a rollout. Any
            // other editor, or no editor, yields false.
            return GetCurrentEditorDataContext() is IContextDescriptor context && context.Context is IRollout;
        }

        /// <summary>
        /// Wert, der angibt, ob der Benutzer gerade den Updatemonitor verwendet.
        /// </summary>
        /// <returns><see langword="true" />, falls der aktuelle Editor der Updatemonitor ist, ansonsten <see langword="false" /></returns>
        public bool IsUpdateMonitor()
        {
            // Tested by type only, so an update monitor editor counts as active whatever its
            // current state.
            return GetCurrentEditorDataContext() is UpdateManagerViewModel;
        }

        /// <summary>
        /// Liefert das ViewModel des Rolloutmanagers, sofern der Benutzer den Rolloutmanager verwendet.
        /// </summary>
        /// <returns>Das ViewModel des Rolloutmanagers, falls der Benutzer den Rolloutmanager verwendet, ansonsten <see langword="null" /></returns>
        public RolloutManagerViewModel GetRolloutViewModel()
        {
            return GetCurrentEditorDataContext() as RolloutManagerViewModel;
        }

        /// <summary>
        /// Liefert das ViewModel des Updatemonitors, sofern der Benutzer den Updatemonitor verwendet.
        /// </summary>
        /// <returns>Das ViewModel des Updatemonitors, falls der Benutzer den Updatemonitor verwendet, ansonsten <see langword="null" /></returns>
        public UpdateManagerViewModel GetUpdateMonitorViewModel()
        {
            return GetCurrentEditorDataContext() as UpdateManagerViewModel;
        }

        /// <summary>
        /// Liefert das geladene Rollout, sofern der Benutzer den Rolloutmanager verwendet.
        /// </summary>
        /// <returns>Das geladene Rollout, falls der Benutzer den Rolloutmanager verwendet, ansonsten <see langword="null" /></returns>
        public IRollout GetRollout()
        {
            // Null when there is no editor, the data context is not a descriptor, or its context
            // is not a rollout.
            return (GetCurrentEditorDataContext() as IContextDescriptor)?.Context as IRollout;
        }

        /// <summary>
        /// Liefert die aktuell ausgewählten Robotercontroller.
        /// </summary>
        /// <returns>Die gerade ausgewählten Robotercontroller</returns>
        /// <remarks>Ist der RolloutManager deaktiviert wird eine leere Liste geliefert.</remarks>
        public IEnumerable<RolloutTargetViewModel> GetSelectedRolloutTargets()
        {
            if (IsRolloutManager())
            {
                // IsRolloutManager has already checked the descriptor; this test only binds it to
                // a variable.
                if (GetCurrentEditorDataContext() is IContextDescriptor desc)
                {
                    // OfType drops selected objects that are not rollout targets, so a mixed
                    // selection yields only the targets. The query is lazy and runs when the
                    // result is enumerated.
                    return desc.GetSelectedObjects().OfType<RolloutTargetViewModel>();
                }
            }

            // An empty list rather than null, so callers can enumerate the result without a null
            // check.
            return new List<RolloutTargetViewModel>();
        }

        /// <summary>
        /// Liefert die aktuell ausgewählten Robotercontroller.
        /// </summary>
        /// <returns>Die gerade ausgewählten Robotercontroller</returns>
        /// <remarks>Ist der Updatemonitor deaktiviert wird eine leere Liste geliefert.</remarks>
        public IEnumerable<TargetViewModel> GetSelectedUpdateTargets()
        {
            if (IsUpdateMonitor())
            {
                UpdateManagerViewModel viewModel = GetUpdateMonitorViewModel();
                if (viewModel != null)
                {
                    // Returns the view model's own SelectedTargets as it is.
                    return viewModel.SelectedTargets;
                }
            }

            // An empty list when the update monitor is not active, matching the rollout variant.
            return new List<TargetViewModel>();
        }

        /// <summary>
        /// Liefert das UiFramework der Anwendung.
        /// </summary>
        public IUIFramework2 UiFramework { get; }
        #endregion

        #region Private  Methods

        /// <summary>
        /// Returns the DataContext of the active editor's control, or null when there is no editor
        /// or its control is not a UserControl. Every query in this class goes through it, so each
        /// call reflects whichever editor is active at that moment.
        /// </summary>
        private object GetCurrentEditorDataContext()
        {
            return (((IFrameworkWindow2)UiFramework.CurrentEditor)?.Control as UserControl)?.DataContext;
        }

        #endregion
    }
}
