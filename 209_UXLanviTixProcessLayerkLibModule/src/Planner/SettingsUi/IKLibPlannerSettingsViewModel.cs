/*
 * Contract for opening the planner settings view, optionally with UI objects, plus an
 * open-or-closed event.
 */
using System;
using System.Collections.Generic;

namespace UX.LanviTix.ProcessLayer.kLibModules.Planner.SettingsUi
{
    public interface IKLibPlannerSettingsViewModel
    {
        event EventHandler<EventArgs> OnOpenOrClosed;

        void Open(IEnumerable<object> uiObjects = null);
    }
}
