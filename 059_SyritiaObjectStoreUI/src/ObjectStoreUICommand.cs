using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;

namespace Syritia.ObjectStoreUI
{
    /// <summary>
    /// Base class of all ObjectStore user interface commands.
    /// </summary>
    public abstract class ObjectStoreUICommand : Command
    {
        private readonly ObjectStoreUIComponent component;

        #region Properties

        /// <summary>
        /// Gets the object store user interface component.
        /// </summary>
        public ObjectStoreUIComponent Component
        {
            get { return this.component; }
        }

        /// <summary>
        /// Gets the object store.
        /// </summary>
        public IObjectStore ObjectStore
        {
            get { return this.component.ObjectStore; }
        }

        /// <summary>
        /// Gets the current solution.
        /// </summary>
        public ISolution Solution
        {
            get { return this.component.ObjectStore.Solution; }
        }

        /// <summary>
        /// Gets the catalog registry.
        /// </summary>
        public ICatalogRegistry CatalogRegistry
        {
            get { return this.component.ObjectStore.CatalogRegistry; }
        }

        /// <summary>
        /// Gets the selected object.
        /// </summary>
        public object SelectedObject
        {
            // Raw value of the selected-object context. It may be an ISelectedObject wrapper, a
            // single object or null.
            get { return this.component.UIFramework.GetContext("Syritia.UIFramework.SelectedObject").Value; }
        }

        /// <summary>
        /// Gets the selected catalog.
        /// </summary>
        public ICatalog SelectedCatalog
        {
            get { return this.component.UIFramework.GetContext("Syritia.ObjectStore.SelectedCatalog").Value as ICatalog; }
        }

        /// <summary>
        /// Gets the selected project.
        /// </summary>
        public IProject SelectedProject
        {
            // Reads the SelectedSolution context and is null when its value is not an IProject.
            get { return this.component.UIFramework.GetContext("Syritia.ObjectStore.SelectedSolution").Value as IProject; }
        }

        /// <summary>
        /// Gets the selected project object.
        /// </summary>
        public object SelectedProjectObject
        {
            get { return this.component.UIFramework.GetContext("Syritia.ObjectStore.SelectedSolutionObject").Value; }
        }
        #endregion Properties

        #region Construction

        /// <summary>
        /// Initializes an instance of the ObjectStoreCommand class.
        /// </summary>
        /// <param name="component">Object store component.</param>
        protected ObjectStoreUICommand(ObjectStoreUIComponent component)
        {
            // The service constructors cast to ObjectStoreUIComponent, so any other implementation
            // throws InvalidCastException. A null service passes the cast and fails here.
            if (component == null)
                throw new ArgumentNullException("component");

            this.component = component;
        }


        /// <summary>
        /// Initializes an instance of the ObjectStoreCommand class.
        /// </summary>
        /// <param name="service">Object store service.</param>
        [Obsolete("Will be deleted")]
        protected ObjectStoreUICommand(IObjectStoreUI service)
            : this((ObjectStoreUIComponent)service)
        {
        }


        /// <summary>
        /// Initializes an instance of the ObjectStoreCommand class.
        /// </summary>
        /// <param name="service">Object store service.</param>
        protected ObjectStoreUICommand(IObjectStoreUI2 service)
            : this((ObjectStoreUIComponent)service)
        {
        }
        #endregion Construction

        #region Methods

        /// <summary>
        /// Collects the selected objects and associations.
        /// </summary>
        /// <param name="objects">Receives the selected objects.</param>
        /// <param name="associations">Receives the selected associations.</param>
        protected void GetSelectedObjects(List<IObject> objects, List<IAssociationRoleObject> associations)
        {
            // Appends to the given lists without clearing them. A non-null single SelectedObject
            // takes precedence over SelectedObjects. Items that are neither IObject nor
            // IAssociationRoleObject are skipped.
            ISelectedObject selection = this.SelectedObject as ISelectedObject;
            if (selection != null)
            {
                if (selection.SelectedObject != null)
                {
                    object selected = selection.SelectedObject;
                    IObject obj = selected as IObject;
                    if (obj != null)
                    {
                        objects.Add(obj);
                        return;
                    }
                    IAssociationRoleObject association = selected as IAssociationRoleObject;
                    if (association != null)
                    {
                        associations.Add(association);
                        return;
                    }
                }
                else
                {
                    // The multi-selection is used only when the single SelectedObject is null.
                    foreach (object selected in selection.SelectedObjects)
                    {
                        IObject obj = selected as IObject;
                        if (obj != null)
                        {
                            objects.Add(obj);
                        }
                        else
                        {
                            IAssociationRoleObject association = selected as IAssociationRoleObject;
                            if (association != null)
                                associations.Add(association);
                        }
                    }
                }
            }
            else
            {
                object selected = this.SelectedObject;
                IObject obj = selected as IObject;
                if (obj != null)
                {
                    objects.Add(obj);
                    return;
                }
                IAssociationRoleObject association = selected as IAssociationRoleObject;
                if (association != null)
                    associations.Add(association);
            }
        }

        /// <summary>
        /// Gets the selected objects.
        /// </summary>
        /// <returns>Selected objects.</returns>
        protected IObject[] GetSelectedObjects()
        {
            // Never returns null. Associations and other kinds are dropped, so an empty array
            // means no IObject is selected.
            List<IObject> objects = new List<IObject>();
            ISelectedObject selection = this.SelectedObject as ISelectedObject;
            if (selection != null)
            {
                if (selection.SelectedObject != null)
                {
                    IObject obj = selection.SelectedObject as IObject;
                    if (obj != null)
                        objects.Add(obj);
                }
                else
                {
                    foreach (object selected in selection.SelectedObjects)
                    {
                        IObject obj = selected as IObject;
                        if (obj != null)
                            objects.Add(obj);
                    }
                }
            }
            else
            {
                IObject obj = this.SelectedObject as IObject;
                if (obj != null)
                    objects.Add(obj);
            }
            return objects.ToArray();
        }

        /// <summary>
        /// Gets a rooted path; relative paths are resolved against the startup path.
        /// </summary>
        /// <param name="path">Path.</param>
        /// <returns>Rooted path.</returns>
        protected static string GetRootedPath(string path)
        {
            // An empty path gives the current directory, not the startup path.
            if (string.IsNullOrEmpty(path))
                return Environment.CurrentDirectory;

            // Relative paths are anchored at the startup path, and GetFullPath also resolves "..".
            // For example, StartupPath C:\App with "..\data\a.cat" gives C:\data\a.cat.
            if (!Path.IsPathRooted(path))
                path = Path.GetFullPath(Path.Combine(Application.StartupPath, path));

            return path;
        }

        /// <summary>
        /// Writes an error message.
        /// </summary>
        protected void WriteError(string format, Exception exc, params object[] args)
        {
            // The component must be a sited Component. With no IMessageHandler service the message
            // is dropped silently.
            IMessageHandler handler = this.component.Site.GetService(typeof(IMessageHandler)) as IMessageHandler;
            if (handler != null)
                handler.WriteError(string.Format(format, args), exc);
        }

        /// <summary>
        /// Writes an error message.
        /// </summary>
        protected void WriteError(string format, params object[] args)
        {
            IMessageHandler handler = this.component.Site.GetService(typeof(IMessageHandler)) as IMessageHandler;
            if (handler != null)
                handler.WriteError(string.Format(format, args));
        }

        /// <summary>
        /// Writes an error message.
        /// </summary>
        protected void WriteError(string message)
        {
            IMessageHandler handler = this.component.Site.GetService(typeof(IMessageHandler)) as IMessageHandler;
            if (handler != null)
                handler.WriteError(message);
        }

        /// <summary>
        /// Writes an information message.
        /// </summary>
        protected void WriteInfo(string format, params object[] args)
        {
            IMessageHandler handler = this.component.Site.GetService(typeof(IMessageHandler)) as IMessageHandler;
            if (handler != null)
                handler.WriteInformation(string.Format(format, args));
        }
        #endregion Methods
    }
}
