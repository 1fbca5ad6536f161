/*
 * Named domain module for a template, holding the external files it owns and a persisted manifest.
 */
using Syritia.ObjectStore.DomainObjects;
using System.Xml.Serialization;

namespace BelneVel.Atoms.Device
{
    public interface ITemplateDescription : INamedDomainModule
    {
        [Composition()]
        IDomainObjectList<IExternalFile> Files { get; }


        [Persistent()]
        TemplateManifest Manifest { get; set; }

    }
}
