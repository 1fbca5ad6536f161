/*
 * Bundles what a file update run works with: the option, the list of update actions, the device
 * controller, the object store, a working directory and two file resolvers. The constructor
 * rejects null for any of them and an empty working directory, so readers of the properties need
 * no null checks. Every property has a private setter, so the context cannot be repointed after
 * construction, though the action list itself stays changeable through its IList methods.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Interfaces.FileUpdate
{
    public class FileUpdateDataContext
    {
        #region Constructors

        public FileUpdateDataContext(IOptionDescription optionDescription, IList<FileUpdateAction> fileUpdateActions,
                                     IDeviceController deviceController, [NotNull] IObjectStore objectStore,
                                     String workingDirectory, ITargetFileResolver destinationFileResolver, 
                                     ITargetFileResolver sourceFileResolver)
        {
            // Checks run in parameter order except for the two resolvers, where the source
            // resolver is checked first; if several arguments are null, the exception names only
            // the first failing one.
            if (optionDescription == null)
            {
                throw new ArgumentNullException("optionDescription");
            }
            if (fileUpdateActions == null)
            {
                throw new ArgumentNullException("fileUpdateActions");
            }
            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }
            if (objectStore == null)
            {
                throw new ArgumentNullException("objectStore");
            }
            // An empty string also throws ArgumentNullException rather than ArgumentException, so
            // callers catching by type see the same exception for null and empty.
            if (String.IsNullOrEmpty(workingDirectory))
            {
                throw new ArgumentNullException("workingDirectory");
            }
            if (sourceFileResolver == null)
            {
                throw new ArgumentNullException("sourceFileResolver");
            }
            if (destinationFileResolver == null)
            {
                throw new ArgumentNullException("destinationFileResolver");
            }
            ObjectStore = objectStore;
            FileUpdateActions = fileUpdateActions;
            DeviceController = deviceController;
            OptionDescription = optionDescription;
            WorkingDirectory = workingDirectory;
            DestinationFileResolver = destinationFileResolver;
            SourceFileResolver = sourceFileResolver;
        }

        #endregion

        #region Public Properties

        public IDeviceController DeviceController { get; private set; }

        public IList<FileUpdateAction> FileUpdateActions { get; private set; }

        public IOptionDescription OptionDescription { get; private set; }
        public ITargetFileResolver SourceFileResolver { get; private set; }
        public ITargetFileResolver DestinationFileResolver { get; private set; }
        public String WorkingDirectory { get; private set; }
        public IObjectStore ObjectStore { get; private set; }

        #endregion
    }
}
