using System.Collections.Generic;
using Syritia.UIFramework;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.MainWindow.ViewModel;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.Commands
{
    /// <summary>
    /// Verwaltet den Zugriff auf die Schnittstellen des Updatemanagers und kapselt diesen
    /// an einer zentralen Stelle.
    /// </summary>
    public partial interface ICommandMediator
    {
        /// <summary>
        /// Das UI-Framework der Anwendung.
        /// </summary>
        IUIFramework2 UiFramework { get; }

        /// <summary>
        /// Wert, der angibt, ob der Benutzer gerade den Rolloutmanager verwendet.
        /// </summary>
        /// <returns><see langword="true" />, falls der aktuelle Editor ein Rollout ist, ansonsten <see langword="false" /></returns>
        bool IsRolloutManager();

        /// <summary>
        /// Wert, der angibt, ob der Benutzer gerade den Updatemonitor verwendet.
        /// </summary>
        /// <returns><see langword="true" />, falls der aktuelle Editor der Updatemonitor ist, ansonsten <see langword="false" /></returns>
        bool IsUpdateMonitor();

        /// <summary>
        /// Liefert das ViewModel des Rolloutmanagers, sofern der Benutzer den Rolloutmanager verwendet.
        /// </summary>
        /// <returns>Das ViewModel des Rolloutmanagers, falls der Benutzer den Rolloutmanager verwendet, ansonsten <see langword="null" /></returns>
        RolloutManagerViewModel GetRolloutViewModel();

        /// <summary>
        /// Liefert das ViewModel des Updatemonitors, sofern der Benutzer den Updatemonitor verwendet.
        /// </summary>
        /// <returns>Das ViewModel des Updatemonitors, falls der Benutzer den Updatemonitor verwendet, ansonsten <see langword="null" /></returns>
        UpdateManagerViewModel GetUpdateMonitorViewModel();

        /// <summary>
        /// Liefert das geladene Rollout, sofern der Benutzer den Rolloutmanager verwendet.
        /// </summary>
        /// <returns>Das geladene Rollout, falls der Benutzer den Rolloutmanager verwendet, ansonsten <see langword="null" /></returns>
        IRollout GetRollout();

        /// <summary>
        /// Liefert die aktuell ausgewählten Robotercontroller.
        /// </summary>
        /// <returns>Die gerade ausgewählten Robotercontroller</returns>
        /// <remarks>Ist der RolloutManager deaktiviert wird eine leere Liste geliefert.</remarks>
        IEnumerable<RolloutTargetViewModel> GetSelectedRolloutTargets();

        /// <summary>
        /// Liefert die aktuell ausgewählten Robotercontroller.
        /// </summary>
        /// <returns>Die gerade ausgewählten Robotercontroller</returns>
        /// <remarks>Ist der Updatemonitor deaktiviert wird eine leere Liste geliefert.</remarks>
        IEnumerable<TargetViewModel> GetSelectedUpdateTargets();

    }
}
