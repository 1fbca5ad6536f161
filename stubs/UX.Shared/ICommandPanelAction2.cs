// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>A command panel action the host shows in its command panel, with its own texts, properties and view model.</summary>
    public interface ICommandPanelAction2 : ICommandPanelAction
    {
        string ApplyButtonText { get; }

        string CancelButtonText { get; }

        string AssociatedModelId { get; }

        string AssociatedSiteId { get; }

        string ErrorMessage { get; }

        string CallingCommandName { get; }

        bool CanApply { get; }

        bool CanCancel { get; }

        void StartAction(EventHandler<ResultCompletionEventArgs> completed = null);
    }
}
