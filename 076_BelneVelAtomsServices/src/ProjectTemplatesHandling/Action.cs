/*
 * Base for serializable template steps: Source is read from an XML attribute, and the base Execute
 * does nothing unless a subclass overrides it.
 */
using System;
using Syritia.Components;
using Syritia.ObjectStore;
using System.Xml.Serialization;

namespace BelneVel.AtomsServices.ProjectTemplatesHandling
{
    [Serializable]
    public class Action
    {
        [XmlAttribute]
        public string Source { get; set; }

        public virtual void Execute(IObjectStore objectStore, IServiceProvider serviceProvider)
        {
        }
    }
}
