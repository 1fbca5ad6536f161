/*
 * Runs a DTM catalog update from a backstage button while a busy dialog shows progress. The
 * application and the two FDT services are resolved once in the constructor, and construction
 * fails if any of them is missing. Execute saves the process working directory, runs the silent
 * catalog update inside a task given to the busy dialog, and forwards the container's progress
 * events to that dialog while the update runs. It then restores the saved working directory.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using LanviTix.WoVIntegration.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.UIFramework;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.IO;

namespace LanviTix.WoVIntegration.ActionItems
{
    /// <summary>
    /// Action item for performing a DTM scan from a backstage menu button.
    /// </summary>
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PerformDtmCatalogScan : ActionItem
    {
        private readonly IApplication application;

        private readonly ISyritiaFdtContainer fdtContainer;

        private readonly IFdtMediator2 fdtMediator;

        /// <summary>
        /// The action id for this command.
        /// </summary>
        /// <value>
        /// The action id for this command.
        /// </value>
        public static String ActionId => "PerformDtmCatalogScan";

        [ImportingConstructor]
        public PerformDtmCatalogScan([Import] IApplication application, [Import] ISyritiaComponentFramework syritiaComponentFramework)
            : base(ActionId, "DTM Catalog scan", null, null, "Button")
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));

            this.fdtContainer = (syritiaComponentFramework != null ? Utils.GetService<ISyritiaFdtContainer>(syritiaComponentFramework) : null) ?? throw new ArgumentNullException(nameof(syritiaComponentFramework));
            this.fdtMediator = Utils.GetService<IFdtMediator2>(syritiaComponentFramework) ?? throw new ArgumentNullException(nameof(syritiaComponentFramework));
        }

        public override void Execute()
        {
            // Saved before the scan and restored after the dialog is disposed, so the scan cannot
            // leave a different working directory behind.
            var currentDirectory = System.IO.Directory.GetCurrentDirectory();
            using (BusyScope scope = new BusyScope(true, Resources.DTMCatalogScanTitle, this.application))
            {
                // The task is created without being started and is handed to the busy dialog.
                scope.ShowDialog(new Task(() =>
                {
                    // Null progress args fall back to the node name "DTMCatalogScan" and 0
                    // percent.
                    EventHandler<ProgressChangedEventArgs> onProgressChanged = (sender, args) => scope.UpdateProgress(args?.NodeName ?? "DTMCatalogScan", args?.Percent ?? 0);
                    // The handler is attached only for the duration of the silent update and
                    // detached right after it.
                    this.fdtContainer.ProgressChanged += onProgressChanged;
                    this.fdtMediator.SilentUpdateCatalog(true);
                    this.fdtContainer.ProgressChanged -= onProgressChanged;
                }));
            }
            System.IO.Directory.SetCurrentDirectory(currentDirectory);            
        }
    }
}
