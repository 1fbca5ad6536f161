/*
 * Opens the trace import/export wizard through an optional wizard provider and logs the start, a
 * successful result and the end. Without a provider the command does nothing, even though
 * CanExecute still returns true.
 */
namespace BelneVel.WorkVisual.Trace.Analysis.ViewModel.Commands
{
    using System;
    using System.Windows.Forms;

    using JetBrains.Annotations;

    using BelneVel.AFApplicationCore;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.CoreUtil.Windows.Input;

    public class ImportExportCommand : ParameterlessCommandBase
    {
        [CanBeNull]
        private readonly IWizardProvider wizardProvider;

        public ImportExportCommand([CanBeNull] IWizardProvider wizardProvider)
        {
            this.wizardProvider = wizardProvider;
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Execute()
        {
            if (wizardProvider == null)
            {
                return;
            }

            DebugLogger.WriteInfo(@"General", @"Open Trace results import export dialog");

            // The wizard call is wrapped so that TheApplication.SynchronizeInvoke can run it on
            // the thread that object targets. The single argument, an empty string here, becomes
            // the wizard's last parameter.
            var importExportFunc = new Func<string, DialogResult>(x => wizardProvider.ShowWizard(
                "BelneVel.WorkVisual.Trace.Analysis.ImportExport.ImportExportWizardsComponent",
                "TraceImportExport",
                x));

            // Only DialogResult.OK is logged as a completed import or export. Any other result
            // reaches only the final message.
            if ((DialogResult)TheApplication.SynchronizeInvoke.Invoke(importExportFunc, new object[] { string.Empty, }) == DialogResult.OK)
            {
                DebugLogger.WriteInfo(@"General", @"Trace results imported or exported");
            }

            DebugLogger.WriteInfo(@"General", @"Import export Trace results finished");
        }
    }
}
