/*
 * Builds the application's view models and hands each one the dispatcher and, where needed, the
 * result file writer and path service received at construction. Target view models also get the
 * factory itself, so they can create further view models. Update targets get a client from
 * CreateUpdateClient, which defaults to a REST service and can be replaced through an internal
 * setter. The two job view model kinds differ in path strategy: rollout jobs get a RolloutStrategy
 * over the application path service, and update manager jobs get a TempPathStrategy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Update.Client;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.Update.Core;
using BelneVel.Update.UiBase;
using BelneVel.UpdateManager.Filtering.ViewModel;
using BelneVel.UpdateManager.MainWindow.ViewModel;
using BelneVel.UpdateManager.MainWindow.ViewModel.ResultFileWriter;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.MainWindow.Model
{
    internal class ViewModelFactory : IViewModelFactory
    {
        private readonly ISyritiaApplicationPathService syritiaApplicationPathService;
        private readonly IDispatcher dispatcher;
        private readonly IResultFileWriter resultFileWriter;
        /// <summary>
        /// Stays null until CreateUpdateClient is first read or assigned through the internal
        /// setter.
        /// </summary>
        private Func<TargetConnectionInfo, IUpdateClient> createUpdateClient;

        public ViewModelFactory([NotNull] IDispatcher dispatcher, [NotNull] IResultFileWriter resultFileWriter,
            [NotNull] ISyritiaApplicationPathService syritiaApplicationPathService)
        {
            this.dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            this.resultFileWriter = resultFileWriter ?? throw new ArgumentNullException(nameof(resultFileWriter));
            this.syritiaApplicationPathService = syritiaApplicationPathService ?? throw new ArgumentNullException(nameof(syritiaApplicationPathService));
        }

        public UpdateTargetViewModel CreateUpdateTargetViewModel([NotNull] TargetConnectionInfo connectionInfo)
        {
            if (connectionInfo == null) throw new ArgumentNullException(nameof(connectionInfo));
            // The client comes through the property, so a replaced factory delegate is used
            // whenever one has been assigned.
            var client = CreateUpdateClient(connectionInfo);
            return new UpdateTargetViewModel(connectionInfo, client, this, dispatcher);
        }

        public RolloutTargetViewModel CreateRolloutTargetViewModel([NotNull] IRolloutTarget targetInfo)
        {
            if (targetInfo == null) throw new ArgumentNullException(nameof(targetInfo));
            return new RolloutTargetViewModel(targetInfo, this, dispatcher);
        }

        public FilteringViewModel CreateFilteringViewModel([NotNull] IReadOnlyCollection<TargetViewModel> view,
            [NotNull] ICollectionView collectionView)
        {
            if (view == null) throw new ArgumentNullException(nameof(view));
            if (collectionView == null) throw new ArgumentNullException(nameof(collectionView));
            return new FilteringViewModel(view, collectionView);
        }

        /// <summary>
        /// Job and client are checked for null; controllerIdentifier is passed on as given.
        /// </summary>
        public RolloutJobViewModel CreateJobViewModel(IUpdateJob job, IUpdateClient client, string controllerIdentifier)
        {
            if (job == null) throw new ArgumentNullException(nameof(job));
            if (client == null) throw new ArgumentNullException(nameof(client));
            // A new RolloutStrategy is created for each job view model.
            return new RolloutJobViewModel(job, client, dispatcher, resultFileWriter,
                new RolloutStrategy(syritiaApplicationPathService), controllerIdentifier);
        }

        public UpdateManagerJobViewModel CreateUpdateManagerJobViewModel(IUpdateJob job, IUpdateClient client)
        {
            if (job == null) throw new ArgumentNullException(nameof(job));
            if (client == null) throw new ArgumentNullException(nameof(client));
            return new UpdateManagerJobViewModel(job, client, dispatcher, resultFileWriter, new TempPathStrategy());
        }

        public Func<TargetConnectionInfo, IUpdateClient> CreateUpdateClient
        {
            // Falls back to CreateClientInternal on the first read. If null is assigned later, the
            // next read restores that default.
            get { return createUpdateClient ?? (createUpdateClient = CreateClientInternal); }
            internal set { createUpdateClient = value; }
        }

        private static RestUpdateService CreateClientInternal(TargetConnectionInfo connectionInfo)
        {
            // Credentials are derived from the connection info itself. The service targets its
            // Address with automatic refresh mode.
            var credentialsProvider = new ConnectionInfoCredentialsProvider(connectionInfo);
            return new RestUpdateService(connectionInfo.Address, credentialsProvider, RefreshMode.Automatic);
        }
    }
}
