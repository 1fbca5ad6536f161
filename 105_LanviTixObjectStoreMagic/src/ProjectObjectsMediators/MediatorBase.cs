using Syritia.ObjectStore;
using Caliburn.Micro;
using LanviTix.ProgrammingCore.Statements;
using System;
using TelveVo.Create3D;

namespace LanviTix.ObjectStoreMagic.ProjectObjectsMediators
{
    /// <summary>
    /// Base class for every object store mediator.
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    internal abstract class MediatorBase : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MediatorBase"/> class.
        /// </summary>
        /// <param name="application">The simulations application handle.</param>
        /// <param name="objectStore">The object store.</param>
        protected MediatorBase(IApplication application, IObjectStore objectStore)
        {
            Application = application;
            ObjectStore = objectStore;
        }

        /// <summary>
        /// Performs the specific tasks to initialize a simulation scene.
        /// </summary>
        /// <param name="overwriteSceneInfo">If set to <c>true</c>, certain scene properties may be
        /// overwritten by domain property values.</param>
        internal abstract void ApplyObjectStoreValuesToSim(bool overwriteSceneInfo);

        /// <summary>
        /// Performs the specific tasks to save component data into the Object Store.
        /// </summary>
        internal abstract void ApplySimValuesToObjectStore();

        /// <summary>
        /// Gets the simulation application handle.
        /// </summary>
        protected IApplication Application { get; }

        /// <summary>
        /// Gets the object store.
        /// </summary>
        protected IObjectStore ObjectStore { get; }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Creates a readonly property so that it ensures the property update in the OS store
        /// </summary>
        /// <param name="propertyContainer">The PropertyContainer containing the property.</param>
        /// <param name="propertyName">The property name ("Variant").</param>
        /// <param name="propertyValue">The property value.</param>
        protected static void CreateReadonlyProperty(IPropertyContainer propertyContainer, string propertyName, string propertyValue)
        {
            // Removing first lets the property be recreated with the new single allowed value even
            // when it already exists.
            propertyContainer.RemoveProperty(propertyName);
            // A fixed constraint with one allowed value, plus the read-only flag, keeps the user
            // from changing the value in the simulation.
            var property = propertyContainer.CreateProperty(typeof(string), PropertyConstraintType.Fixed, propertyName);
            property.AllowedValues.Add(new PropertyAllowedValue(propertyValue, propertyValue, propertyValue));
            // Rebuild is turned off before the value is set, so the assignment does not trigger a
            // component rebuild.
            property.SetRebuildBehaviour(false);
            property.Value = propertyValue;
            property.IsReadOnly = true;
        }

        /// <summary>
        /// Ensures that the readonly property exists.
        /// </summary>
        /// <param name="propertyContainer">The PropertyContainer containing the property.</param>
        /// <param name="propertyName">The property name ("Variant").</param>
        /// <param name="propertyValue">The property value.</param>
        protected static void EnsureReadonlyProperty(IPropertyContainer propertyContainer, string propertyName, string propertyValue)
        {
            var property = propertyContainer.GetProperty(propertyName);
            if (property == null)
            {
                // The property reads as null here, but anything left under this name is still
                // removed before it is recreated.
                propertyContainer.RemoveProperty(propertyName);
                property = propertyContainer.CreateProperty(typeof(string), PropertyConstraintType.Fixed, propertyName);
                property.AllowedValues.Add(new PropertyAllowedValue(propertyValue, propertyValue, propertyValue));
                property.SetRebuildBehaviour(false);
                property.Value = propertyValue;
                property.IsReadOnly = true;
            }
            else
            {
                // An existing property keeps its allowed values and read-only state; only the
                // value is replaced.
                property.Value = propertyValue;
            }
        }


        protected static void LogString(string message)
        {
            // Resolved through the Caliburn.Micro container on each call, so a message service
            // must be registered before logging.
            var resultMessageService = IoC.Get<IMessageService>();
            resultMessageService.AppendMessage(message, MessageLevel.Info);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
