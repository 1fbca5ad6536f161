using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.CatalogEditor.ViewModel
{
    /// <summary>
    /// VM for a global MADA parameter 
    /// </summary>
    public class VMGlobalMadaParam : VMMadaParamBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VMGlobalMadaParam"/> class.
        /// </summary>
        /// <param name="domainObject">The domain object.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="atomsServices">The atoms services.</param>
        public VMGlobalMadaParam(IDomainObject domainObject, IObjectStore objectStore, IAtomsServices atomsServices)
            : base(domainObject, objectStore, atomsServices)
        {
        }

        #endregion

        #region Overrides of VMMadaParamBase

        /// <summary>
        /// A global parameter has no sub-parameters of its own, so nothing is created.
        /// </summary>
        protected override void CreateSubParams()
        {
        }

        /// <summary>
        /// Nothing to load into a name map, so the inherited MinValue, MaxValue and similar getters
        /// are not usable on this class.
        /// </summary>
        protected override void FillWithPresets()
        {
        }

        #endregion
    }
}
