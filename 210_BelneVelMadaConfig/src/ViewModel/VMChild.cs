using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.MadaConfig.ViewModel
{
    /// <summary>
    /// Base class for all child ViewModels which requires the parentEditorViewModel to access connected runtime objects on Device-level.
    /// </summary>
    public abstract class VMChild : VMBase
    {
        /// <summary>
        /// Kept so child view models can reach the device-level objects and services of the editor
        /// that created them.
        /// </summary>
        private readonly VMMadaEditorBase parentEditorViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="VMChild" /> class.
        /// </summary>
        /// <param name="parentEditorViewModel">The parent editor view model.</param>
        /// <param name="domainObject">The domain object.</param>
        /// <param name="objectStore">The object store.</param>
        public VMChild(VMMadaEditorBase parentEditorViewModel, IDomainObject domainObject, IObjectStore objectStore)
          : base(domainObject, objectStore)
        {
            this.parentEditorViewModel = parentEditorViewModel;
        }

        ~VMChild()
        {
            Dispose(false);
        }

        /// <summary>
        /// Gets the parent editor view model.
        /// </summary>
        /// <value>
        /// The parent editor view model.
        /// </value>
        public VMMadaEditorBase ParentEditorViewModel
        {
            get { return parentEditorViewModel; }
        }
    }
}
