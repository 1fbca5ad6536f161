using System.IO;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.CatalogEditor.ViewModel
{
    /// <summary>
    /// ViewModel for PhysicalObject.
    /// </summary>
    public class VMPhysicalObject : VMBase 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VMPhysicalObject"/> class.
        /// </summary>
        /// <param name="domainObject">The domain object.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="atomsServices">The atoms services.</param>
        public VMPhysicalObject(IPhysicalObject domainObject, IObjectStore objectStore, IAtomsServices atomsServices) 
            : base(domainObject, objectStore, atomsServices)
        {
            // Load data is edited through its own view model that wraps the same physical object.
            this.LoadData = new VMLoadData(domainObject, objectStore, atomsServices);
        }

        /// <summary>
        /// Gets the domain physical.
        /// </summary>
        public IPhysicalObject DomainPhysical
        {
            get
            {
                return (IPhysicalObject)this.domainObject;
            }
        }

        /// <summary>
        /// Sets the visual representation.
        /// </summary>
        /// <param name="path">The file path.</param>
        public void SetVisualRepresentation(string path)
        {
            IPhysicalObject physicalObject = (IPhysicalObject)this.domainObject;
            // The old value is cleared before import, so if the import throws the object is left
            // without a visual representation.
            physicalObject.VisualRepresentation = string.Empty;
            ImportPhysicalObjectCommand.SetVisualRepresentation(this.objectStore, physicalObject, new FileInfo(path));

        }


        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return this.DomainPhysical.DisplayName;
            }
            set
            {
                // Set by property name, so renaming the domain property requires changing this
                // string too.
                this.SetPropertyOfObject("DisplayName", value);
            }
        }

        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        public string Path
        {
            get 
            {
                return this.DomainPhysical.VisualRepresentation;
            }
            set
            {
                this.SetPropertyOfObject("VisualRepresentation", value);
            }
        }

        /// <summary>
        /// Gets or sets the load data.
        /// </summary>
        public VMLoadData LoadData { get; set;}
    }
}
