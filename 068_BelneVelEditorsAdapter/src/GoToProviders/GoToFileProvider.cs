/*
 * Supplies the GO TO list with files from the open solution and opens the chosen one in the KRL
 * editor. Provide lazily walks the cell: the external files of each up-to-date device controller
 * first, then the cell's own external files. Each file becomes a target with an icon, subtitle,
 * priority and its archive folder path as Tag. Jump reads that Tag back, turns it into an archive
 * URI and runs the "KrlEditor.Open" command with it, so it only accepts targets built here.
 * CanProvide turns the provider off when no solution is open or the active workspace is a
 * work-online one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Syritia.UIFramework;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.GoTo;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.EditorsAdapter.GoToProviders
{
    public class GoToFileProvider : IGotoProvider
    {
        private readonly IAtomsServices atomsServices;
        private readonly ISyritiaCommandManager commandManager;
        private readonly IWorkspaceManagement workspaceManagement;
        private readonly Syritia.ObjectStore.IObjectStore objectStore;
        private string name;
        private IOutputWindow traceLogger;

        public GoToFileProvider(IWorkspaceManagement workspaceManagement, IAtomsServices atomsServices, ISyritiaCommandManager commandManager)
        {
            this.workspaceManagement = workspaceManagement;
            this.atomsServices = atomsServices;
            this.commandManager = commandManager;
            objectStore = atomsServices.ObjectStore;
        }

        public string Name
        {
            // Cached on first read; the type name serves as the provider name.
            get { return name ?? (name = GetType().Name); }
        }

        public bool CanProvide()
        {
            if (!objectStore.Solution.IsOpen)
            {
                return false;
            }

            if (workspaceManagement.ActiveWorkspace != null)
            {
                if (Common.Search.WorkSpaces.IsWorkOnlineWorkSpace(workspaceManagement.ActiveWorkspace))
                {
                    return false;
                }
            }

            return true;
        }

        public void Jump(IGotoTarget jumpTarget)
        {
            // The cast requires a GotoTarget whose Tag is a string path, as LoadFiles sets it.
            var archivePath = ExternalFilesUtilities.CreateArchiveFileUri((string)((GotoTarget)jumpTarget).Tag).OriginalString;
            commandManager.GetCommandInfo("KrlEditor.Open").Command.Execute(null, new object[] { archivePath });
        }

        public IEnumerable<IGotoTarget> Provide()
        {
            return LoadFiles();
        }

        public IOutputWindow TraceLogger
        {
            get { return traceLogger ?? (traceLogger = OutputWindow.GetInstance("BelneVel.EditorsAdapter")); }
        }

        private static string GetDisplayName(IExternalFile externalFile)
        {
            // Falls back to the file name of the archive folder path when no display name is set.
            return externalFile.DisplayName ?? Path.GetFileName(externalFile.ArchiveFolderPath);
        }

        private static readonly IDictionary<string, Icon> ImageList = new Dictionary<string, Icon>
        {
            {".src", Properties.Resources.srcIcon},
            {".dat", Properties.Resources.datIcon},
            {".sub", Properties.Resources.subIcon},
            {".ibg", Properties.Resources.ibgIcon},
            {".pfc", Properties.Resources.pfcIcon},
        };

        private Icon GetImageSource(string path)
        {
            // GetExtension gives an empty string for a path without extension, and lowering lets
            // "Main.SRC" match the ".src" entry. Extensions not in the table are read from the
            // shell icons.
            var extension = (Path.GetExtension(path) ?? string.Empty).ToLowerInvariant();
            Icon icon;
            if (ImageList.TryGetValue(extension, out icon))
            {
                TraceLogger.Debug("Icon for extension '{0}' is in known image list.", extension);
                return icon;
            }

            TraceLogger.Debug("Read icon for extension '{0}' from shell.", extension);
            return ShellIcons.Icons[extension];
        }

        private double GetPriority(IExternalFile file)
        {
            // Paths containing "Steu" in any case rank at -100 and all other controller files at
            // 1000; cell files use -1000.
            if (file.ArchiveFolderPath.IndexOf("Steu", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return -100;
            }
            
            return 1000;
        }

        private string GetSubTitle(INamedDomainObject parent, IExternalFile file)
        {
            // E.g. a controller file with no manifest gives "<controller name> - No path".
            return string.Format("{0} - {1}", 
                parent == null ? "No parent" : parent.DisplayName, 
                file.Manifest != null && file.Manifest.ActionParameter != null ? file.Manifest.ActionParameter : "No path");
        }

        /// <summary>
        /// As an iterator, the cell is read only when the result is enumerated, and again on every
        /// enumeration.
        /// </summary>
        IEnumerable<IGotoTarget> LoadFiles()
        {
            // device controller first.
            foreach (var controller in atomsServices.TheCell.DeviceControllers)
            {
                // Controllers marked out of date contribute no files.
                if (controller.IsOutOfDate)
                {
                    continue;
                }

                foreach (var externalFile in controller.ExternalFiles)
                {
                    var name = GetDisplayName(externalFile);

                    yield return new GotoTarget(name, name)
                    {
                        Icon = GetImageSource(externalFile.ArchiveFolderPath),
                        SubTitle = GetSubTitle(controller, externalFile),
                        Priority = GetPriority(externalFile),
                        Tag = externalFile.ArchiveFolderPath
                    };
                }
            }

            // cell external files last.
            foreach (var externalFile in atomsServices.TheCell.ExternalFiles)
            {
                // Here the display name is used directly, without the file-name fallback of
                // GetDisplayName.
                yield return new GotoTarget(externalFile.DisplayName, externalFile.DisplayName)
                {
                    Icon = GetImageSource(externalFile.ArchiveFolderPath),
                    SubTitle = GetSubTitle(atomsServices.TheCell, externalFile),
                    Priority = -1000,
                    Tag = externalFile.ArchiveFolderPath
                };
            }
        }
    }
}
