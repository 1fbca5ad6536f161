/*
 * Looks up configured external tools and turns them into command entries. Tools are read from the
 * configuration section on each call, filtered by tool type and by whether the tool factory finds
 * the command, then handed to the factory together with the file path.
 */
namespace BelneVel.Diff.MergeTools.DataContracts {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Syritia.Components;
    using Syritia.UIFramework;
    using JetBrains.Annotations;
    using BelneVel.Diff.Contracts;
    using BelneVel.Diff.MergeTools.DataContracts.Enums;
    using BelneVel.Diff.MergeTools.ViewModels.Commands;

    public class ExternalToolService : IExternalToolService {
        private readonly ISyritiaConfigurationService configurationService;
        private readonly ExternalToolCommandFactory toolFactory;

        public ExternalToolService([NotNull] ExternalToolCommandFactory toolFactory, [NotNull] ISyritiaConfigurationService configurationService) {

            if (toolFactory == null) {
                throw new ArgumentNullException("toolFactory");
            }

            if (configurationService == null) {
                throw new ArgumentNullException("configurationService");
            }

            this.configurationService = configurationService;
            this.toolFactory = toolFactory;
        }

        /// <summary>
        /// Get the context menu items for external tools.
        /// </summary>
        public IList<CommandInfo> GetCommands<T>(ExternalToolType toolType, string filePath) where T : ExternalToolCommand {

            // A missing section, or a section of another type, falls back to an empty
            // configuration, which leads to the empty list below.
            ExternalToolConfiguration configuration = this.configurationService.ReadConfiguration(ExternalToolConfiguration.SectionName) as ExternalToolConfiguration ?? new ExternalToolConfiguration();

            if (configuration.ExternalTools == null || configuration.ExternalTools.Count <= 0) {
                return new List<CommandInfo>();
            }

            // Lazy filter, so the existence check for each tool runs only when CreateCommands
            // enumerates it; disabled tools (IsActive false) are not filtered out here.
            var applicableToolCommands = configuration.ExternalTools
                                                      .Where(tool => tool.ExternalToolType == toolType && this.toolFactory.ExternalToolExists(tool.Command));

            return this.toolFactory.CreateCommands<T>(applicableToolCommands, filePath);
        }

        public bool ToolExists(string filePath) {
            if (filePath == null) {
                return false;
            }

            // Environment variables are expanded first, so a value like
            // "%ProgramFiles%\Tool\tool.exe" is resolved before the existence check. A null path
            // returns false.
            return File.Exists(Environment.ExpandEnvironmentVariables(filePath));
        }
    }
}
