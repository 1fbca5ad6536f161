/*
 * Lets CollisionFreePropertyProvider receive the teaching-stopped message through the asynchronous
 * handler signature by forwarding it to its synchronous Handle overload.
 */
using Caliburn.Micro;
using LanviTix.Properties;
using LanviTix.Utils.Disposables;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using GeneralResources = UX.LanviTix.ProcessLayer.Common.General.Properties.Resources;
using UX.LanviTix.ProcessLayer.Common.Path.CollisionFreeSnapper.EditorsAndOptimizers;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
using UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders;
using UX.LanviTix.ProcessLayer.Common.Path.ViewModels;
using UX.LanviTix.ProcessLayer.kLibModules.Planner.SettingsUi;
using UX.LanviTix.ProcessLayer.kLibModules.Scene;
using UX.LanviTix.ProcessLayer.Shared.EventAggregatorMessages;
using UX.LanviTix.ProcessLayer.Shared.Extensions.List;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using TelveVo.UX.Shared;
using SS = UX.LanviTix.ProcessLayer.Shared.Extensions.SnapperPropertyConainerExtensions;
using System.Threading;
using System.Threading.Tasks;

namespace UX.LanviTix.ProcessLayer.Common.Path.CollisionFreeSnapper.Providers
{
    // Caliburn.Micro 5 delivers published messages through HandleAsync.
    public partial class CollisionFreePropertyProvider
    {
        /// <summary>
        /// The forwarding is synchronous: Handle finishes before Task.CompletedTask is returned, so
        /// a publisher that awaits this call resumes only after the provider has processed the
        /// message. Because the method is not marked async, any exception from Handle reaches the
        /// publisher at the call itself, not through the returned task.
        /// </summary>
        public Task HandleAsync(TeachingStoppedMessage message, CancellationToken cancellationToken)
        {
            this.Handle(message);
            return Task.CompletedTask;
        }
    }
}
