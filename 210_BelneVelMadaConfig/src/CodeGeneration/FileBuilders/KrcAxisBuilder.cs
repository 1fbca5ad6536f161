namespace BelneVel.MadaConfig.CodeGeneration.FileBuilders
{
    using CodeGeneration.ExternalAxisModel;
    using CodeGeneration.Factories;
    using CodeGeneration.Interfaces;
    using CodeGeneration.PlausibilityCheck;
    using Atoms.Device;
    using Atoms.KinematicMachine;
    using CoreUtil;
    using FileModel.KRCAxes;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Serialization;
    using BelneVel.CodeGeneration;
    using Axis = FileModel.KRCAxes.Axis;
    public class KrcAxisBuilder : XmlFileBuilder
    {
        private const string RobotAxisPattern = "[A a]{1}[1-9]{1}[0-9]*?";

        private readonly IList<DriveChannel> axisGroups;
        private readonly IMeasurementChannelProvider measurementChannelProvider;
        private readonly Regex robotAxisRegex;

        private List<Axis> axisList;

        private KRCAxes krcAxisFileModel;

        private int robotAxisCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="KrcAxisBuilder" /> class
        /// </summary>
        /// <param name="deviceController">The device controller</param>
        /// <param name="serviceProvider">The service provider</param>
        /// <param name="externalFileProvider">The file provider for reading and writing the model</param>
        /// <param name="axisGroups">The axis groups to generate the xml-file from</param>
        public KrcAxisBuilder(IDeviceController deviceController, IServiceProvider serviceProvider, IExternalFileProvider externalFileProvider, IList<DriveChannel> axisGroups, IMeasurementChannelProviderFactory measurementChannelProviderFactory)
            : base(deviceController, externalFileProvider, serviceProvider)
        {
            this.axisGroups = axisGroups;
            this.robotAxisRegex = new Regex(RobotAxisPattern);
            this.FilePathProvider = FilePathProviderFactory.GetFilePathProvider(FilePathProviderTypes.Default);
            this.TargetFile = this.FilePathProvider.GetPath(ConfigFiles.KrcAxis);
            this.measurementChannelProvider = measurementChannelProviderFactory.GetProvider(deviceController);
        }

        /// <summary>
        /// Creates and saves the external xml-file
        /// </summary>
        /// <param name="model">The model to get the data from</param>
        public override void Build(BelneVel.CodeGeneration.IPlatformModel model)
        {
            this.UpdateFileModel();
            var krcAxisModel = this.CreateKRCAxisDocument(this.krcAxisFileModel);

            this.AddBuildResult(model, krcAxisModel);
        }

        /// <summary>
        /// Checks the plausibility of the XMLFileBuilder
        /// </summary>
        /// <returns>Check result</returns>
        public override IPlausibilityCheckResult CheckPlausibility()
        {
            var result = new PlausibilityCheckResult();
            result.ResultName = "KrcAxisBuilderCheck";
            result.Add(this.CheckFilePresence<KRCAxes>(true));

            return result;
        }

        /// <summary>
        /// Does the pre build action
        /// </summary>
        /// <param name="model">The model to build</param>
        public override void DoPreBuildActions(BelneVel.CodeGeneration.IPlatformModel model)
        {
            this.krcAxisFileModel = this.GetFileModel<KRCAxes>();
            var removeRobotAxis = new List<Axis>();
            this.axisList = new List<Axis>(this.krcAxisFileModel.Axes);

            foreach (var axis in this.axisList)
            {
                var axisName = axis.Item is StandAlone ? ((StandAlone)axis.Item).Name : axis.Item is PositionTracker ? ((PositionTracker)axis.Item).Name : null;
                if (axisName != null && this.IsRobotAxis(axisName))
                {
                    this.robotAxisCount++;
                }
                else
                {
                    removeRobotAxis.Add(axis);
                }
            }

            foreach (var axisWithoutRobotAxis in removeRobotAxis)
            {
                this.axisList.Remove(axisWithoutRobotAxis);
            }

            this.krcAxisFileModel.Axes = this.axisList.ToArray();
        }

        /// <summary>
        /// Serializes a given KRCAxes model
        /// </summary>
        /// <param name="model">The model to serialize</param>
        /// <returns>Serialized model</returns>
        private static XDocument Serialize(KRCAxes model)
        {
            using (var memoryStream = new MemoryStream())
            {
                var xmlSerializer = new XmlSerializer(typeof(KRCAxes));
                using (var xmlWriter = XmlWriter.Create(memoryStream, new XmlWriterSettings { Indent = true }))
                {
                    xmlSerializer.Serialize(xmlWriter, model);
                    xmlWriter.Close();
                }

                memoryStream.Seek(0, SeekOrigin.Begin);

                using (var streamReader = new StreamReader(memoryStream))
                {
                    var serialized = XDocument.Parse(streamReader.ReadToEnd());
                    return serialized;
                }
            }
        }

        /// <summary>
        /// Updates the comments inside the KRC Axis XML file
        /// </summary>
        /// <param name="krcAxisXml">Current KrcAxis XML</param>
        private static void UpdateComments(XDocument krcAxisXml)
        {
            var comments =
                krcAxisXml.Nodes().OfType<XComment>().ToList();

            //// Remove comments from old file
            foreach (var comment in comments)
            {
                if (comment.Value.StartsWith("DO NOT EDIT", StringComparison.InvariantCultureIgnoreCase) ||
                    comment.Value.StartsWith("XML file ", StringComparison.InvariantCultureIgnoreCase))
                {
                    comment.Remove();
                }
            }

            krcAxisXml.AddFirst(
                new XComment(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "XML file partially generated by {0} {1}.",
                        "WorkVisual",
                        "V8.0.0_Build5117")));

            krcAxisXml.AddFirst(new XComment("DO NOT EDIT THE THE AXES OR THE MEASURECHANNELS ELEMENTS"));
        }

        private void AddBuildResult(BelneVel.CodeGeneration.IPlatformModel model, XDocument createdDocument)
        {
            var serializedDocument = XDocument.Parse(createdDocument.ToString());
            var results = new List<IBuildResult> { this.ExternalFileProvider.SaveExternalFile(serializedDocument, this.TargetFile, ExternalFileAdditionType.AddOrReplaceAxes, true) };
            model.AddBuildResults(results);
        }

        private XDocument CreateKRCAxisDocument(FileModel.KRCAxes.KRCAxes model)
        {
            var xmlFile = this.ExternalFileProvider.GetXmlDocument(this.TargetFile);

            if (xmlFile.Root == null)
            {
                throw new InvalidDataException("KrcAxis.xml is invalid as the root element is missing.");
            }

            var serializedModel = Serialize(model);
            if (serializedModel.Root == null)
            {
                throw new InvalidDataException("KrcAxis.xml is invalid as the root element is missing.");
            }

            UpdateComments(xmlFile);

            var newFileVersion = serializedModel.Root.Element("Version");
            var oldFileVersion = xmlFile.Root.Element("Version");

            if (oldFileVersion == null)
            {
                throw new InvalidDataException("KrcAxis.xml is invalid as the Version element is missing.");
            }

            oldFileVersion.ReplaceWith(newFileVersion);

            var newAxes = serializedModel.Root.Element("Axes");
            var oldAxes = xmlFile.Root.Element("Axes");

            if (oldAxes == null)
            {
                throw new InvalidDataException("KrcAxis.xml is invalid as the Axes element is missing.");
            }

            oldAxes.ReplaceWith(newAxes);

            var newMeasureChannels = serializedModel.Root.Element("MeasureChannels");
            var oldMeasureChannels = xmlFile.Root.Element("MeasureChannels");

            if (oldMeasureChannels == null)
            {
                throw new InvalidDataException("KrcAxis.xml is invalid as the Axes MeasureChannels is missing.");
            }

            oldMeasureChannels.ReplaceWith(newMeasureChannels);
            return xmlFile;
        }

        private bool IsRobotAxis(string tempAxisName)
        {
            return this.robotAxisRegex.IsMatch(tempAxisName);
        }

        private void UpdateFileModel()
        {
            foreach (var driveChannel in this.axisGroups)
            {
                foreach (var jointWrapper in driveChannel)
                {
                    var axis = new Axis
                    {
                        Coupling = jointWrapper.KinematicNode.Joint.Coupling,
                        ID = driveChannel.DriveChannelId.ToString(CultureInfo.InvariantCulture),
                        ControlType = jointWrapper.GetControlType()
                    };
                    var axisName = driveChannel.GetAxisName(jointWrapper);

                    switch (jointWrapper.GetAxisMode())
                    {
                        case AxisModeExecution.StandAlone:
                            axis.Mode = axisModeType.StandAlone;
                            axis.Item = new StandAlone { Name = axisName };
                            break;
                        case AxisModeExecution.PositionTracker:
                            axis.Mode = axisModeType.PositionTracker;
                            axis.Item = new PositionTracker { Name = axisName };
                            break;
                        case AxisModeExecution.PositionMaster:
                            axis.Mode = axisModeType.PositionMaster;
                            break;
                        case AxisModeExecution.PositionSlave:
                            axis.Mode = axisModeType.PositionSlave;
                            break;
                        case AxisModeExecution.TorqueSlave:
                            axis.Mode = axisModeType.TorqueSlave;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    this.axisList.Add(axis);
                }
            }

            this.krcAxisFileModel.Axes = this.axisList.ToArray();

            #region Set measurement channels

            if (!this.measurementChannelProvider.Enabled)
            {
                this.krcAxisFileModel.MeasureChannels = new MeasureChannel[0];
            }
            else
            {
                var channels = this.measurementChannelProvider.GetChannels();
                this.krcAxisFileModel.MeasureChannels = new MeasureChannel[channels.Count];
                for (var i = 0; i < channels.Count; i++)
                {
                    this.krcAxisFileModel.MeasureChannels[i] = new MeasureChannel
                    {
                        ID = channels[i].Id.ToString(CultureInfo.InvariantCulture)
                    };
                }
            }

            #endregion

            #region Set defaults

            this.krcAxisFileModel.Sensors = new Sensor[0];

            #endregion
        }
    }
}
