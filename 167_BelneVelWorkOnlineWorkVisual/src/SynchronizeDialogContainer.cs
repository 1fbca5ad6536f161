/*
 * Presents the synchronize job view model to the UI framework as a window. It supplies the
 * absolute paths of the selected sync items, plus check-all and uncheck-all actions. Control must
 * be set to a SyncJobViewModel before Paths, Count, Path, CheckAll or UncheckAll are used. Every
 * service container member throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using Syritia.UIFramework;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.WorkOnlineWorkVisual
{
    public class SynchronizeDialogContainer : IFrameworkWindow2, IServiceContainer, IFilePathProvider, ICheckStrategy
    {
        private SyncJobViewModel control;
        /// <summary>
        /// Count and Path each rebuild the whole Paths list, so every access makes a full pass over
        /// the sync items.
        /// </summary>
        public int Count => Paths.Count;

        public string Path => Paths.FirstOrDefault();

        public IList<string> Paths
        {
            get
            {
                var paths = new List<string>();
                var selectedItems = control.SyncItems.Where(i => i.IsSelected).ToList();
                foreach (SyncItemViewModel syncItem in selectedItems)
                {
                    // An item with a modification uses its current path; otherwise the sync item's
                    // target path is used.
                    var targetPath = syncItem.Item.Modification != null
                        ? syncItem.Item.Modification.CurrentPath
                        : syncItem.TargetPath;
                    // Each path is resolved against RepositoryPath by KnownMirrors, so
                    // RepositoryPath should be set before Paths is read.
                    var path = KnownMirrors.ExpandToAbsolutePath(this.RepositoryPath, targetPath);
                    paths.Add(path);
                }

                return paths;
            }
        }

        public object Control
        {
            // The getter returns this container, not the view model. The setter casts, so any
            // value other than a SyncJobViewModel or null throws InvalidCastException.
            get { return this; }
            set { control = (SyncJobViewModel)value; }
        }

        public string WindowContext { get; set; }

        public object GetService(Type serviceType)
        {
            throw new NotSupportedException();
        }

        public void AddService(Type serviceType, object serviceInstance)
        {
            throw new NotSupportedException();
        }

        public void AddService(Type serviceType, object serviceInstance, bool promote)
        {
            throw new NotSupportedException();
        }

        public void AddService(Type serviceType, ServiceCreatorCallback callback)
        {
            throw new NotSupportedException();
        }

        public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
        {
            throw new NotSupportedException();
        }

        public void RemoveService(Type serviceType)
        {
            throw new NotSupportedException();
        }

        public void RemoveService(Type serviceType, bool promote)
        {
            throw new NotSupportedException();
        }

        public string RepositoryPath { get; set; }

        public void CheckAll()
        {
            control.CheckAll();
        }

        public void UncheckAll()
        {
            control.UncheckAll();
        }
    }
}
