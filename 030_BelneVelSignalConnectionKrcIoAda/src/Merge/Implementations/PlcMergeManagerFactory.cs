/*
 * Builds the three PLC merge managers (files, configuration and project) from dependencies checked
 * once in the constructor. GetMergeManagers creates fresh manager instances on every call and
 * returns them keyed by ManagerType. The merge context looks up a manager by a node's ManagerType
 * when that node is merged.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.SignalConnection.KrcIoAdapter.Merge.Contracts;
using BelneVel.SignalConnection.KrcIoAdapter.Merge.Interfaces;
using Syritia.Components;
using Syritia.UIFramework;

namespace BelneVel.SignalConnection.KrcIoAdapter.Merge.Implementations
{
    public class PlcMergeManagerFactory : IPlcMergeManagerFactory
    {
        /// <summary>
        /// All five dependencies are required even though each manager uses only some of them.
        /// </summary>
        public PlcMergeManagerFactory([NotNull] ICommonResourceService2 commonResourceService, [NotNull] IUIFramework2 uiFramework, [NotNull] IOptionDescriptionDuplicator optionDescriptionDuplicator, [NotNull] ICommandProvider commandProvider, [NotNull] IArchiveFolderServices archiveFolderServices)
        {
            if (commonResourceService == null)
                throw new ArgumentNullException("commonResourceService");
            if (uiFramework == null)
                throw new ArgumentNullException("uiFramework");
            if (optionDescriptionDuplicator == null)
                throw new ArgumentNullException("optionDescriptionDuplicator");
            if (commandProvider == null)
                throw new ArgumentNullException("commandProvider");
            if (archiveFolderServices == null)
                throw new ArgumentNullException("archiveFolderServices");

            this.commonResourceService = commonResourceService;
            this.uiFramework = uiFramework;
            this.optionDescriptionDuplicator = optionDescriptionDuplicator;
            this.commandProvider = commandProvider;
            this.archiveFolderServices = archiveFolderServices;
        }

        /// <summary>
        /// The files manager gets resources, UI and archive services. The configuration manager
        /// gets only resources, and the project manager gets every dependency except the UI
        /// framework.
        /// </summary>
        public IDictionary<ManagerType, IPlcMergeManager> GetMergeManagers()
        {
            var plcFilesManager = new PlcFilesManager(commonResourceService, uiFramework, archiveFolderServices);

            var plcConfigurationManager = new PlcConfigurationManager(commonResourceService);

            var plcProjectManager = new PlcProjectManager(commonResourceService, optionDescriptionDuplicator, commandProvider, archiveFolderServices);

            return new Dictionary<ManagerType, IPlcMergeManager>
                   {
                       {
                           ManagerType.Files, plcFilesManager
                       },
                       {
                           ManagerType.Configuration, plcConfigurationManager
                       },
                       {
                           ManagerType.Project, plcProjectManager
                       }
                   };
        }

        private readonly IArchiveFolderServices archiveFolderServices;
        private readonly ICommandProvider commandProvider;
        private readonly ICommonResourceService2 commonResourceService;
        private readonly IOptionDescriptionDuplicator optionDescriptionDuplicator;
        private readonly IUIFramework2 uiFramework;
    }
}
