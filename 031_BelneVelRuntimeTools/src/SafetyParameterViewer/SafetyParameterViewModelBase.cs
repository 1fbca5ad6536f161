using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.DirectoryResource;
using BelneVel.SafetyConfig.ParameterService.ParameterValue;
using Syritia.ObjectStore;

namespace BelneVel.RuntimeTools.SafetyParameterViewer
{
    /// <summary>
    /// Base of the view models over one safety parameter file of a controller: the viewer component
    /// creates one per file kind and hands it the file.
    /// </summary>
    public abstract class SafetyParameterViewModelBase : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gives the view model the viewer (object store, device descriptions) and the file it shows.
        /// </summary>
        public abstract void Initialize(SafetyParameterViewerComponent parent, IExternalFile externalFile);

        public virtual void Dispose()
        {
        }

        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Copies the project's file into a new temporary directory, which is deleted when the
        /// returned resource is disposed.
        /// </summary>
        protected IDirectoryResource ExtractFileToDisc(IExternalFile externalFile, IObjectStore objectStore)
        {
            var directory = new TemporaryDirectoryResource();
            externalFile.GetArchiveFile(objectStore).Copy(new DirectoryInfo(directory.DirectoryPath), false, true);
            return directory;
        }

        /// <summary>
        /// Opens the safe group file in the directory (the safety configuration's file name, else
        /// the first .sg file there) with a parameter value service.
        /// </summary>
        protected IParameterValueService CreateParameterValueService(string directoryPath)
        {
            string path = Path.Combine(directoryPath, SafetyConfigConstants.SafeGridFileName);
            if (!File.Exists(path))
            {
                path = Directory.GetFiles(directoryPath, "*.sg").OrderBy(f => f, StringComparer.OrdinalIgnoreCase).FirstOrDefault();
                if (path == null)
                {
                    throw new FileNotFoundException("No safe group file (.sg) in the extracted directory.", directoryPath);
                }
            }

            var service = new ParameterValueService();
            service.Initialize(path);
            return service;
        }
    }
}
