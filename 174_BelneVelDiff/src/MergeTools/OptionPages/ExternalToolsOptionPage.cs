/*
 * Options page that edits the configured external tools of one ExternalToolType. All page
 * instances share the singleton ExternalToolsOptionViewModel, so each page points it at its own
 * tool type when the control is created or the page is shown. Tools are loaded from and saved to
 * the configuration stored under the key "BelneVel.Diff". Discarding reloads them from there.
 */
using System;
using System.Linq;
using System.Windows;

using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.Diff.MergeTools.DataContracts.Enums;
using BelneVel.Diff.MergeTools.ViewModels;
using BelneVel.Diff.OptionPages;

namespace BelneVel.Diff.MergeTools.OptionPages
{
    public class ExternalToolsOptionPage : OptionsPage
    {
        public ExternalToolsOptionPage(ExternalToolType toolType)
        {
            ToolType = toolType;
        }

        public ExternalToolType ToolType { get; protected set; }

        protected ExternalToolsOptionViewModel ViewModel
        {
            get
            {
                return ExternalToolsOptionViewModel.Instance;
            }
        }

        protected override void DiscardConfiguration()
        {
            var configuration = ReadConfiguration();
            ExternalToolsOptionViewModel.Instance.InitializeToolsConfiguration(configuration.ExternalTools);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // Becoming visible switches the shared view model to this page's tool type. Without
            // this, the page would display the tool list of whichever page set the type last.
            if (Visible)
            {
                ViewModel.ChangeOptionPage(ToolType);
            }
        }

        protected override FrameworkElement ProvideControl()
        {
            var configuration = ReadConfiguration();

            var control = new ExternalToolsOptionPageControl(ViewModel);

            ViewModel.Initialize(configuration.ExternalTools);
            ViewModel.ChangeOptionPage(ToolType);

            return control;
        }

        protected override void SaveConfiguration()
        {
            // Schreibe falls notwendig
            var externalTools = ViewModel.ToolConfigurations.Select(config => config.ExternalTool).ToList();
            if (externalTools != null)
            {
                // The stored configuration is read again and only its ExternalTools list is
                // replaced, so any other values it holds are written back unchanged.
                var configuration = ReadConfiguration();
                configuration.ExternalTools = externalTools;

                ConfigurationService.WriteConfiguration("BelneVel.Diff", configuration);
            }
        }

        private ExternalToolConfiguration ReadConfiguration()
        {
            // A missing entry, or one that is not an ExternalToolConfiguration, yields an empty
            // configuration instead of null.
            var configuration = ConfigurationService.ReadConfiguration("BelneVel.Diff") as ExternalToolConfiguration ??
                new ExternalToolConfiguration();
            return configuration;
        }
    }
}
