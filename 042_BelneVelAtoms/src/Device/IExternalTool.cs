/*
 * Declares an external tool module by tool name, repository path and a Guid identifier.
 */
namespace BelneVel.Atoms.Device
{
    using Syritia.ObjectStore.DomainObjects;
    using System;
    using System.ComponentModel;

    public interface IExternalTool : INamedDomainModule, IDomainModule, IDomainObject, INamedDomainObject, INotifyPropertyChanged
    {
        [Persistent]
        string ToolName { get; set; }
        /// <summary>
        /// This identifier is a Guid, unlike the string Identifier on controllers, options and
        /// dependencies.
        /// </summary>
        [Persistent]
        Guid Identifier { get; set; }
        [Persistent]
        string RepositoryPath { get; set; } 
    }
}
