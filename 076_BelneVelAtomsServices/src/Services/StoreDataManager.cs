/*
 * Loads and stores named files in a folder repository tied to the active device controller. Load
 * and Store both resolve the folder through GetRoutingFolder. That method needs a command provider
 * and an active controller from the site, and it runs a repository command for the configured
 * folder name. When either is missing, Load returns null and Store does nothing. Store replaces
 * any file of the same name by removing it, then adds the file from disk and renames it.
 */
using System;
using System.Linq;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.AtomsServices.Services
{
    public class StoreDataManager
    {
        private readonly string folderName;

        public StoreDataManager([NotNull] string folderName)
        {
            this.folderName = folderName;
        }

        public System.IO.Stream Load(string name, IServiceProvider site)
        {
            IArchiveFolder folder = GetRoutingFolder(site, this.folderName);
            if (folder == null)
            {
                return null;
            }

            // Names are matched with an ordinal, case-sensitive comparison. The first match wins,
            // and no match yields null instead of a stream.
            IArchiveFile file = folder.Files.FirstOrDefault(x => string.Equals(x.Name, name));

            return file?.OpenRead();
        }

        public void Store(string filePath, string name, IServiceProvider site)
        {
            // Like Load, this does nothing when there is no folder, e.g. with no active controller or
            // command provider.
            IArchiveFolder folder = GetRoutingFolder(site, this.folderName);
            if (folder == null)
            {
                return;
            }

            // This uses the same ordinal, case-sensitive match as Load, so an existing file whose
            // name differs only in case is not removed.
            if (folder.Files.FirstOrDefault(x => string.Equals(x.Name, name)) is IArchiveFile archiveFile)
            {
                archiveFile.Remove();
            }

            var file = folder.Add(new System.IO.FileInfo(filePath));
            // Renaming after Add lets the stored name differ from the name of the source file on
            // disk.
            file.Name = name;
        }

        private static IArchiveFolder GetRoutingFolder(IServiceProvider site, string folderName)
        {
            if (!(site.GetService(typeof(ICommandProvider)) is ICommandProvider commandProvider))
            {
                return null;
            }

            // The controller context comes from the UI framework service. With no active
            // controller, there is no way to know whose repository to use.
            var deviceControllerContext = DeviceControllerContext.GetContext(site.GetService(typeof(IUIFramework2)) as IUIFramework2);
            if (deviceControllerContext.ActiveDeviceController == null)
            {
                // don't know which controller should be taken - no possibility to load node teaching data
                return null;
            }

            var objectStore = site.GetService(typeof(IObjectStore)) as IObjectStore;

            IGetRepositoryForToolCommand command = commandProvider.GetCommand<IGetRepositoryForToolCommand>(objectStore);
            // The command must be executed with the controller and folder name before its
            // Repository is read.
            command.Execute(deviceControllerContext.ActiveDeviceController, folderName);
            return command.Repository;
        }
    }
}
