using System;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.Windows;
using BelneVel.MadaConfiguration.DataAccess;
using BelneVel.MadaConfiguration.Interfaces;
using Syritia.ObjectStore;
// ReSharper disable ConvertPropertyToExpressionBody

namespace BelneVel.MadaConfiguration.ViewModel
{
    /// <summary>
    ///     Base class for all view models which are about to be displayed to handle GARLATIX robot specific settings.
    /// </summary>
    public abstract class MadaConfigurationViewModel : SharedViewModel, ICanSave
    {
        /// <summary>
        /// Services are fetched lazily on first use and cached; a missing service is requested as
        /// not required.
        /// </summary>
        private IAccessRightsManager accessRightsManager;
        private IAtomsServices atomsServices;
        private IMadaServicesFactory madaServicesFactory;
        private IObjectStore objectStore;
        private IReadWriteAccessService readWriteAccess;

        #region ICanSave Members

        /// <summary>
        ///     Returns the dirty state of the view model.
        /// </summary>
        public abstract bool IsDirty { get; }

        /// <summary>
        ///     Provides an <see cref="IObjectStore" />
        /// </summary>
        public IObjectStore ObjectStore
        {
            get
            {
                // We have to get the object store directly from the service provider since  property  object store from BaseViewModel is not public 
                return objectStore ?? (objectStore = ComponentFramework.GetService(typeof(IObjectStore)) as IObjectStore);
            }
        }

        /// <summary>
        /// Sets the current state of tha dirty view model as saved
        /// </summary>
        public abstract void Save();

        /// <summary>
        ///     Occurs when the value of the <see cref="IsDirty" /> property has changed.
        /// </summary>
        /// <remarks>
        ///     Event is raised on succesful call of <see cref="RaiseIsDirtyChanged" />.
        /// </remarks>
        public event EventHandler IsDirtyChanged;

        #endregion

        #region Generic methods

        public abstract string Translate(string key);

        #endregion Generic methods

        /// <summary>
        ///     Initializes a new instance of the <see cref="MadaConfigurationViewModel" /> class.
        /// </summary>
        protected MadaConfigurationViewModel()
        {
        }

        protected IAccessRightsManager AccessRightsManager
        {
            get { return accessRightsManager ?? (accessRightsManager = GetService<IAccessRightsManager>(false)); }
        }

        protected IAtomsServices AtomsServices
        {
            get { return atomsServices ?? (atomsServices = GetService<IAtomsServices>(false)); }
        }

        protected IMadaServices MadaServices { get; set; }

        protected IMadaServicesFactory MadaServicesFactory
        {
            get { return madaServicesFactory ?? (madaServicesFactory = GetService<IMadaServicesFactory>(false)); }
        }

        protected IReadWriteAccessService ReadWriteAccessService
        {
            get { return readWriteAccess ?? (readWriteAccess = GetService<IReadWriteAccessService>(false)); }
        }

        protected void RaiseIsDirtyChanged()
        {
            // Local copy guards against a handler being removed between the check and the call.
            var isDirtyChanged = IsDirtyChanged;
            if (isDirtyChanged != null)
            {
                isDirtyChanged.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
