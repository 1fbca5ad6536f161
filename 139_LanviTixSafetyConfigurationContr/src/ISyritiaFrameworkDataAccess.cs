/*
 * Single access point to framework services: controllers and their catalog options, the object
 * store and domain object paths, per-controller safety config data access, commands, import/export
 * and printing. A controller is found by its id string, or all controllers are returned as a list.
 * GetBusSynchronizationService returns BelneVel's IBusSynchronization through the using alias, not
 * the IBusSynchronization in this library's Interfaces namespace.
 */
using System.Collections.Generic;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.Interfaces.PrintManager;
using BelneVel.Interfaces.Safety;
using IBusSynchronization = BelneVel.AtomsServices.Interfaces.IBusSynchronization;

namespace LanviTix.SafetyConfiguration.Contracts
{
    public interface ISyritiaFrameworkDataAccess
    {
        IBusSynchronization GetBusSynchronizationService();

        ICommandProvider GetCommandProviderService();

        IDeviceController GetController(string controllerId);

        IDomainObjectList<IDeviceController> GetControllers();

        IEnumerable<IOptionDescription> GetControllersCatalogOptionEntries();

        string GetDomainObjectPath(IDomainObject domainObject);
        
        IObjectStore GetObjectStore();

        ISafetyConfigDataAccess GetSafetyConfigDataAccess(string controllerId);

        IPrintableDocumentsProvider GetSafetyPrintDocumentProvider();
        
        IImportExportFactory GetImportExportFactory();

        IPrintManager GetPrintManager();
    }
}
