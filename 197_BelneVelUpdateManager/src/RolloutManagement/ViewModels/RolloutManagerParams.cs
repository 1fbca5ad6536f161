using System;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Commands;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    /// <summary>
    /// The rollout manager and the opened editors' mediator the rollout management dialog works with.
    /// </summary>
    public class RolloutManagerParams : IRolloutManagerParams
    {
        public RolloutManagerParams(ICommandMediator commandMediator, IRolloutManager rolloutManager)
        {
            CommandMediator = commandMediator ?? throw new ArgumentNullException(nameof(commandMediator));
            RolloutManager = rolloutManager ?? throw new ArgumentNullException(nameof(rolloutManager));
        }

        public ICommandMediator CommandMediator { get; }

        public IRolloutManager RolloutManager { get; }
    }
}
