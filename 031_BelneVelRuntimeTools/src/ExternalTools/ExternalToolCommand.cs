/*
 * Base for commands that act through external tools. Its constructor stores the object store and
 * UI framework. The first time any instance is built, it also fills the static ExternalTools list
 * shared by every subclass: DefaultTool first, then one ExternalFileTool per entry that
 * ToolsConfig reads. OnExecute does nothing here; subclasses such as CompareCommand supply
 * sub-commands instead.
 */
using System.Collections.Generic;
using Syritia.Archive;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;

namespace BelneVel.RuntimeTools.ExternalTools
{
    public abstract class ExternalToolCommand : CollectionCommand
    {
        private readonly ISyritiaConfigurationService configurationService;

        public ExternalToolCommand(IObjectStore objectStore, IUIFramework2 uiFramework2, ISyritiaConfigurationService configurationService)
        {
            this.configurationService = configurationService;
            // The list is static, so only the first constructed command reads configuration, and
            // later instances reuse it even with a different configurationService. Setting
            // ExternalTools to null makes the next constructor reload it.
            if (ExternalTools == null)
            {
                InitTools();
            }
            ObjectStore = objectStore;
            UIFramework2 = uiFramework2;
        }

        public static IList<ExternalFileTool> ExternalTools {
            get;
            set;
        }

        public IObjectStore ObjectStore {
            get;
            set;
        }

        public IUIFramework2 UIFramework2 { get; set; }

        private void InitTools()
        {
            // DefaultTool comes first and never sets CanCompare, so it can open files but never
            // appears in the compare submenu.
            ExternalTools = new List<ExternalFileTool>();
            ExternalTools.Add(new DefaultTool());
            var toolsConfig = new ToolsConfig(configurationService);
            foreach (var config in toolsConfig.Tools)
            {
                ExternalFileTool externalTool = new ExternalFileTool(config.Name);
                externalTool.DisplayName = config.DisplayName;
                externalTool.ToolPath = config.ToolPath;
                externalTool.WatchFile = config.WatchFile;
                externalTool.Extensions = config.Extensions;
                externalTool.CommandlineParametersOpen = config.ParametersOpen;
                externalTool.CommandlineParametersCompare = config.ParametersCompare;
                // A tool can open only if ParametersOpen was configured, and compare only if
                // ParametersCompare was; a null value also replaces the built-in "{0}" or "{0}
                // {1}" templates.
                externalTool.CanOpen = config.ParametersOpen != null;
                externalTool.CanCompare = config.ParametersCompare != null;
                ExternalTools.Add(externalTool);
            }
            
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
        }
    }
}
