using Syritia.ObjectStore;
using BelneVel.Atoms.KinematicMachine;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.CodeGeneration
{
    using System;
    using System.Collections.Generic;

    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.CodeGeneration;
    using BelneVel.CoreUtil.Logging;

    using Syritia.Archive;

    /// <summary>
    /// Base class for codegen
    /// </summary>
    public abstract class XmlFileBuilderBase
    {
        private readonly string targetFile;
        private MessageLogger logger;

        /// <summary>
        /// Builds the file for the specified platform model.
        /// </summary>
        /// <param name="model">The platform model.</param>
        public abstract void Build(IPlatformModel model);

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlFileBuilderBase" /> class.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="targetFile">The target file.</param>
        protected XmlFileBuilderBase(IDeviceController deviceController, IObjectStore objectStore, string targetFile)
        {
            this.ObjectStore = objectStore;
            this.DeviceController = deviceController;
            this.targetFile = targetFile;
        }

        /// <summary>
        /// Gets or sets the object store.
        /// </summary>
        /// <value>
        /// The object store.
        /// </value>
        protected IObjectStore ObjectStore { get; set; }

        /// <summary>
        /// Gets or sets the device controller.
        /// </summary>
        /// <value>
        /// The device controller.
        /// </value>
        protected IDeviceController DeviceController { get; set; }

        /// <summary>
        /// Gets or sets the kinematic machine.
        /// </summary>
        /// <value>
        /// The kinematic machine.
        /// </value>
        protected IKinematicMachine KinematicMachine { get; set; }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <value>
        /// The logger.
        /// </value>
        protected MessageLogger Logger
        {
            get
            {
                if (this.logger == null)
                {
                    this.logger = new MessageLogger("CodeGeneration", "BelneVel.MadaConfig.Resources.CommonResources");
                }
                return this.logger;
            }
        }

        /// <summary>
        /// Gets the archive file.
        /// </summary>
        /// <value>
        /// The archive file.
        /// </value>
        protected IArchiveFile ArchiveFile { get; private set; }

        /// <summary>
        /// Gets the target file.
        /// </summary>
        /// <value>
        /// The target file.
        /// </value>
        protected string TargetFile
        {
            get { return this.targetFile; }
        }

        /// <summary>
        /// Gets the mada parameter.
        /// </summary>
        /// <param name="madaParameterList">The mada parameter list.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <returns>Returns the Mada Parameter</returns>
        protected IMadaParameter GetMadaParameter(Syritia.ObjectStore.DomainObjects.IDomainObjectList<IMadaParameter> madaParameterList, string parameterName)
        {
            IMadaParameter madaParameter = madaParameterList.FirstOrDefault(p => p.ParameterName == parameterName);
            if (madaParameter == null)
            {
                foreach (IMadaParameter parameter in madaParameterList)
                {
                    if (parameter.SubParameters != null && parameter.SubParameters.Count > 0)
                    {
                        madaParameter = this.GetMadaParameter(parameter.SubParameters, parameterName);
                        if (madaParameter != null)
                        {
                            return madaParameter;
                        }
                    }
                }
            }

            return madaParameter;
        }

        /// <summary>
        /// Writes a Madaconfig Error into the message panel
        /// </summary>
        /// <param name="error">The error.</param>
        /// <param name="variableName">Name of the variable.</param>
        /// <param name="joint">The joint.</param>
        /// <param name="innerException">The inner exception.</param>
        protected void WriteErrorMessage(MadaConfigErrors error, string variableName, IKinematicJoint joint, Exception innerException)
        {
            this.Logger.AddError(error.ToString(), variableName, this.targetFile, joint.KinematicNode.KinematicMachine.DisplayName, joint.KinematicNode.DisplayName, innerException);
        }

        /// <summary>
        /// Writes a serialized file to a given file
        /// </summary>
        /// <param name="filename">the filename</param>
        /// <param name="fileClass">the object to serialize</param>
        private static void WriteFile(string filename, object fileClass)
        {
            var serializer = new XmlSerializer(fileClass.GetType());

            var settings = new XmlWriterSettings { Indent = true };

            var xmlnsSerializer = new XmlSerializerNamespaces();
            xmlnsSerializer.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

            var ipXmlWriter = XmlWriter.Create(filename, settings);
            ipXmlWriter.WriteComment("DO NOT EDIT");
            ipXmlWriter.WriteComment(
                string.Format(
                    CultureInfo.InvariantCulture,
                    "XML file automatically generated by {0} {1}.",
                    "WorkVisual",
                    "V8.0.0_Build5117"));

            serializer.Serialize(ipXmlWriter, fileClass, xmlnsSerializer);
            ipXmlWriter.Close();
        }

        /// <summary>
        /// Determines whether the specified controller contains the external file.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the specified controller contains external file; otherwise, <c>false</c>.
        /// </returns>
        protected bool ControllerContainsExternalFile()
        {
            this.ArchiveFile = null;
            try
            {
                foreach (IExternalFile ef in this.DeviceController.ExternalFiles)
                {
                    if (string.Compare(Path.GetFileName(ef.ArchiveFolderPath), Path.GetFileName(this.targetFile), StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        string filepath = ef.ArchiveFolderPath.ToLowerInvariant();
                        string tPath = this.targetFile.Replace(":", string.Empty).ToLowerInvariant();
                        if (filepath.Contains(tPath))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Gets the external file.
        /// </summary>
        /// <returns>Returns the external file</returns>
        protected IExternalFile GetExternalFile()
        {
            try
            {
                foreach (IExternalFile ef in this.DeviceController.ExternalFiles)
                {
                    if (string.Compare(Path.GetFileName(ef.ArchiveFolderPath), Path.GetFileName(this.targetFile), StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        string filepath = ef.ArchiveFolderPath.ToLowerInvariant();
                        string tPath = this.targetFile.Replace(":", string.Empty).ToLowerInvariant();
                        if (filepath.Contains(tPath))
                        {
                            return ef;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e);
                return null;
            }

            return null;
        }

        /// <summary>
        /// saves the external file
        /// </summary>
        /// <param name="fileClass">The object to serialize</param>
        /// <param name="additionType">Type of the addition.</param>
        /// <returns>The build result.</returns>
        protected IBuildResult SaveExternalFile2(object fileClass, ExternalFileAdditionType additionType)
        {
            string tempFilepath = Path.GetTempFileName();
            WriteFile(tempFilepath, fileClass);

            ExternalFileManifest manifest = this.GetExternalFile().Manifest;
            manifest.AdditionType = additionType;

            return new BuildResult(true, tempFilepath, manifest);
        }

        /// <summary>
        /// Saves to new external file2.
        /// </summary>
        /// <param name="fileClass">The object to serialize</param>
        /// <param name="path">The path.</param>
        /// <returns>The build result.</returns>
        protected IBuildResult SaveToNewExternalFile2(object fileClass, string path)
        {
            string tempFilepath = Path.GetTempFileName();
            WriteFile(tempFilepath, fileClass);

            return new BuildResult(true, tempFilepath, new ExternalFileManifest { ElementType = "Config", ActionParameter = path, AdditionType = ExternalFileAdditionType.File});
        }

        /// <summary>
        /// Reads the external file into the specified serializable object type.
        /// </summary>
        /// <returns>The deserialized object, or <c>null</c>.</returns>
        protected object ReadExternalFile<T>()
        {
            object fileClassInstance = null;

            // check if Controller already contains this external file
            if (this.GetExternalFile() == null)
            {
                return null;
            }

            IArchiveFile archiveFile = ExternalFilesUtilities.GetArchiveFile(this.GetExternalFile(), this.ObjectStore);
            if (archiveFile != null)
            {
                string tempFilename = Path.GetTempFileName();
                var fileInfo = new FileInfo(tempFilename);
                archiveFile.Copy(fileInfo, false, true);
                var fileStream = new FileStream(tempFilename, FileMode.Open);

                var xmlSerializer = new XmlSerializer(typeof(T));

                fileClassInstance = (T)xmlSerializer.Deserialize(fileStream);

                fileStream.Close();
                File.Delete(tempFilename);
            }

            return fileClassInstance;
        }

        /// <summary>
        /// Returns the kinematic nodes of all robots, keyed by drive id
        /// </summary>
        /// <returns>The nodes sorted by drive id.</returns>
        protected SortedList<string, IKinematicNode> GetAllNodes()
        {
            SortedList<string, IKinematicNode> allNodes = new SortedList<string, IKinematicNode>();

            foreach (IActiveDevice device in this.DeviceController.ActiveDevices)
            {
                IKinematicMachine kmd = device as IKinematicMachine;
                if (kmd != null)
                {
                    if (kmd.KinematikType == KinematicTypeEnum.Robot)
                    {
                        foreach (IKinematicNode node in (device as IKinematicMachine).KinematicNodes)
                        {
                            IKinematicJoint joint = node.Joint;
                            if (!allNodes.ContainsKey(joint.DriveID))
                            {
                                allNodes.Add(joint.DriveID, node);
                            }
                        }
                    }
                }
            }

            return allNodes;
        }
    }
}
