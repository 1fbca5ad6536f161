using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.CatalogEditor.ViewModel
{
    /// <summary>
    /// ViewModel for folder.
    /// </summary>
    public class VMFolder : VMBase 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VMFolder" /> class.
        /// </summary>
        /// <param name="domainObject">The domain object.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="atomsServices">The atoms services.</param>
        public VMFolder(IDomainObject domainObject, IObjectStore objectStore, IAtomsServices atomsServices) 
            : base(domainObject, objectStore, atomsServices)
        {
        }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // The name is read and written through the DefaultNameAttribute, not a typed
                // property, so folders of any domain type can be edited.
                return DefaultNameAttribute.GetValue(this.domainObject);
            }
            set
            {
                DefaultNameAttribute.SetValue(this.domainObject, value);
            }
        }
    }
}
