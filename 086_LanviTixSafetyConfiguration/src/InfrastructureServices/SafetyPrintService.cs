/*
 * Opens the framework's print dialog for a controller's safety documents. The document provider
 * and the print manager are both fetched from the framework access at construction and reused
 * afterwards, and each call resolves the controller by its ID before showing the dialog.
 */
using System;
using System.ComponentModel.Composition;

using LanviTix.SafetyConfiguration.Contracts;

using BelneVel.Interfaces.PrintManager;

namespace LanviTix.SafetyConfiguration.InfrastructureServices
{
    [Export(typeof(ISafetyPrintService))]
    public class SafetyPrintService : ISafetyPrintService
    {
        private readonly ISyritiaFrameworkDataAccess frameworkAccess;
        private readonly IPrintableDocumentsProvider printableDocumentsProvider;
        private readonly IPrintManager printManager;

        [ImportingConstructor]
        public SafetyPrintService([Import(typeof(ISyritiaFrameworkDataAccess))]
                                  ISyritiaFrameworkDataAccess frameworkAccess)
        {
            this.frameworkAccess = frameworkAccess;
            this.printableDocumentsProvider = frameworkAccess.GetSafetyPrintDocumentProvider();
            this.printManager = frameworkAccess.GetPrintManager();
        }

        public bool? ShowPrintDialog(string controllerId)
        {
            var controller = this.frameworkAccess.GetController(controllerId);
            if (controller != null)
            {
                // The nullable result from the print manager is passed through unchanged.
                return this.printManager.ShowPrintDialog(this.printableDocumentsProvider, controller);
            }

            // An ID that resolves to a null controller raises ArgumentException with the ID in the
            // message, rather than returning null.
            throw new ArgumentException("Failed to resolve the device controller for controller ID " + controllerId + ".");
        }
    }
}
