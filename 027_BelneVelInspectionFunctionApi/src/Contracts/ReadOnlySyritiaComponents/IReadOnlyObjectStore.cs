namespace BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents
{
    using System.Xml.XPath;
    using Syritia.Archive;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;

    /// <summary>
    /// Read-only access to an object store: the store, its object and domain object managers and
    /// its archive folder in one contract, so inspection functions can read a project but not change it.
    /// </summary>
    public interface IReadOnlyObjectStore : IObjectStore, IObjectManager, IDomainObjectManager, IXPathNavigable, IReadOnlyArchiveFolder
    {
    }
}
