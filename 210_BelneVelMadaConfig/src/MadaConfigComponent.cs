/*
 * Acts as a service provider for three code-generation factory interfaces and passes any other
 * requested type to the base component. The logger, parameter provider factory and object store
 * that the factories receive are only filled in the StartupCompleted handler. Requests that depend
 * on them must therefore come after that event.
 */
using Syritia.Components;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfig.CodeGeneration.Factories;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using System;
using System.ComponentModel;

namespace BelneVel.MadaConfig
{
    public class MadaConfigComponent : SyritiaComponent, IServiceProvider
    {
        IMessageLogger logger;
        IMadaParameterProviderFactory madaParamFactory;
        Syritia.ObjectStore.IObjectStore objectStore;

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IDriveChannelProviderFactory))
            {
                // The drive channel factory comes from the static GetInstance call and is not
                // constructed here. The cabinet control factory is newly built on each call and
                // receives this component as its service provider.
                return DriveChannelProviderFactory.GetInstance(madaParamFactory, logger);
            }
            else if (serviceType == typeof(ICabCtrlParamProviderFactory))
            {
                return new CabCtrlParamProviderFactory(objectStore, this);
            }
            else if (serviceType == typeof(IMeasurementChannelProviderFactory))
            {
                return new MeasurementChannelProviderFactory(objectStore);
            }

            return base.GetService(serviceType);
        }

        /// <summary>
        /// Subscribes to the four framework lifecycle events. Of their handlers, only
        /// StartupCompleted does any work.
        /// </summary>
        public override void Initialize()
        {
            ComponentFramework.StartupCompleting += this.ComponentFramework_StartupCompleting;
            ComponentFramework.StartupCompleted += this.ComponentFramework_StartupCompleted;
            ComponentFramework.Terminating += this.ComponentFramework_Terminating;
            ComponentFramework.Terminated += this.ComponentFramework_Terminated;
        }

        private void ComponentFramework_StartupCompleting(object sender, EventArgs e)
        {
        }

        private void ComponentFramework_StartupCompleted(object sender, EventArgs e)
        {
            // These lookups go through this component's GetService, so the three types fall
            // through to base.GetService. The as-casts leave a field null when the base returns
            // nothing or an object of another type.
            logger = GetService(typeof(IMessageLogger)) as IMessageLogger;
            madaParamFactory = GetService(typeof(IMadaParameterProviderFactory)) as IMadaParameterProviderFactory;
            objectStore = GetService(typeof(Syritia.ObjectStore.IObjectStore)) as Syritia.ObjectStore.IObjectStore;
        }

        private void ComponentFramework_Terminating(object sender, CancelEventArgs e)
        {
        }

        private void ComponentFramework_Terminated(object sender, EventArgs e)
        {
        }
    }
}
