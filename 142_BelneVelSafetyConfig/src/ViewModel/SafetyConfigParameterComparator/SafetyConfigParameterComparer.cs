/*
 * Finds the parameters whose values differ between a target and a source safety configuration and
 * pairs each with its description from the device description files. The constructor does all the
 * work: it locates the device description for the given revision and builds a base list of
 * parameter descriptions from the description XML and its resource XML. It then collects the
 * differing parameter ids and produces two lists, one per side, each holding a separate clone of
 * the base entry with that side's value attached. Both public lists are fixed after construction
 * and line up entry for entry, since both are built from the same ids in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using BelneVel.Common.Configuration;
using BelneVel.Common.ResourceAccess;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.SafetyConfig.Common.Descriptions.Model;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel.SafetyConfigParameterComparator
{
    /// <summary>
    /// Class which calculates the different parameters in two safety configs
    /// </summary>
    public class SafetyConfigParameterComparer : ISafetyConfigParameterComparer
    {
        /// <summary>
        /// Selects which revision of the device description is loaded.
        /// </summary>
        private readonly uint revisionNumber;
        private readonly IList<IParameterValue> targetParameters;
        private readonly IList<IParameterValue> sourceParameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyConfigParameterComparer"/> class.
        /// </summary>
        /// <param name="revisionNumber">Device Revision Number</param>
        /// <param name="targetParameters">Target Parameters</param>
        /// <param name="sourceParameters">Source Parameters</param>
        public SafetyConfigParameterComparer(uint revisionNumber, IList<IParameterValue> targetParameters, IList<IParameterValue> sourceParameters)
        {
            this.revisionNumber = revisionNumber;
            // The source list is checked for null too, because GetDifferenceParameterIds
            // enumerates both lists.
            this.targetParameters = targetParameters ?? throw new ArgumentNullException("targetParameters");
            this.sourceParameters = sourceParameters ?? throw new ArgumentNullException("sourceParameters");

            // Runs during construction, so file or XML errors surface from the constructor.
            InitializeSafetyConfigParameterData();
        }

        /// <summary>
        /// Gets SafetyConfig Target Parameters
        /// </summary>
        public IList<ISafetyConfigParameterData> TargetSafetyConfigParameters { get; private set; }

        /// <summary>
        /// Gets SafetyConfig Source Parameters
        /// </summary>
        public IList<ISafetyConfigParameterData> SourceSafetyConfigParameters { get; private set; }

        private void InitializeSafetyConfigParameterData()
        {
            var appEnv = ApplicationEnvironment.Current;
            // Description files are read from the Shared subfolder of the KRC directory when that
            // tree is valid, otherwise from the application directory.
            var devDescriptionFolder = appEnv.IsKRCDirectoryTreeValid ? Path.Combine(appEnv.KRCDirectory, "Shared") : appEnv.ApplicationDirectory; 

            DeviceDescriptionRepository repository = new DeviceDescriptionRepository(devDescriptionFolder, CultureSwitch.CurrentCulture, "en-US");
            var config = repository.GetDevice(SafetyConfigConstants.LandaliaSettingsVendorId, 65534u, revisionNumber);
            // The base list must be complete before cloning, since both result lists copy entries
            // from it.
            List<SafetyConfigParameterData> safetyConfigParameterModelList = CreateBaseSafetyConfigParameterList(config);
        
            // Lazy sequence: it is re-evaluated for each of the two lists below and gives the same
            // ids in the same order both times.
            IEnumerable<string> differenceParameterIds = GetDifferenceParameterIds();

            TargetSafetyConfigParameters = CreateSafetyConfigParameterList(safetyConfigParameterModelList, targetParameters, differenceParameterIds).ToList();
            SourceSafetyConfigParameters = CreateSafetyConfigParameterList(safetyConfigParameterModelList, sourceParameters, differenceParameterIds).ToList(); 
        }

        private IEnumerable<ISafetyConfigParameterData> CreateSafetyConfigParameterList(
            List<SafetyConfigParameterData> baseConfigs,
            IList<IParameterValue> parameterValues,
            IEnumerable<string> differenceIds)
        {
            foreach (var parameterId in differenceIds)
            {
                // Ids with no description entry are dropped from both lists alike.
                SafetyConfigParameterData item = baseConfigs.FirstOrDefault(id => id.ParameterId.Equals(parameterId));
                if (item == null)
                {
                    continue;
                }
                // Each side gets its own clone because ParameterValue is set on the item. Sharing
                // the base entry would let the source pass overwrite the value attached for the
                // target.
                SafetyConfigParameterData safetyConfigParameterModel = BaseConfigDeepClone(item);
                // Null when the id is missing on this side or the value is not the concrete
                // ParameterValue type.
                safetyConfigParameterModel.ParameterValue = parameterValues.FirstOrDefault(p => p.ParameterId.Equals(parameterId)) as Repositories.ParameterValueRepositories.ParameterValue;
                yield return safetyConfigParameterModel;
            } 
        }

        /// <summary>
        /// Deep copy made by serializing to memory with DataContractSerializer and reading it back;
        /// the stream is rewound to position 0 before reading.
        /// </summary>
        private SafetyConfigParameterData BaseConfigDeepClone(SafetyConfigParameterData obj)
        {
            using (var ms = new MemoryStream())
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(SafetyConfigParameterData));
                serializer.WriteObject(ms, obj);
                ms.Position = 0;
                return (SafetyConfigParameterData)serializer.ReadObject(ms);
            }
        }

        /// <summary>
        /// Only target parameters that also exist in the source are considered, so a target id
        /// absent from the source, or a source-only id, is never reported. Values are compared by
        /// their ToString text, so an int 5 and a string "5" count as equal. A target id listed
        /// twice is yielded twice.
        /// </summary>
        private IEnumerable<string> GetDifferenceParameterIds()
        {
            foreach (IParameterValue targetParameter in targetParameters)
            {
                if (sourceParameters.Any(src => src.ParameterId.Equals(targetParameter.ParameterId) && src.Value.ToString() != targetParameter.Value.ToString()))
                {
                    yield return targetParameter.ParameterId;
                }
            }
        }

        /// <summary>
        /// The resource pass must run after the description pass because it fills entries by
        /// position in the list that pass built.
        /// </summary>
        private List<SafetyConfigParameterData> CreateBaseSafetyConfigParameterList(DeviceDescription deviceDescription)
        {
            List<SafetyConfigParameterData> parameterModelList = GetSafetyDeviceDescription(deviceDescription.DevDescriptionPath);
            UploadParameterDataListWithResourceDescription(parameterModelList, deviceDescription.DevDescriptionResPath);
            return parameterModelList;
        }

        private List<SafetyConfigParameterData> GetSafetyDeviceDescription(string devDescriptionPath)
        {
            XmlDocument document = new XmlDocument();
            // Disables resolution of external resources, such as DTDs, referenced by the document.
            document.XmlResolver = null;
            var safetyParameterModelList = new List<SafetyConfigParameterData>();
            document.Load(devDescriptionPath);

            // Each selected node groups parameter nodes; every child becomes one entry, in
            // document order.
            XmlNodeList parameterNodes = document.SelectNodes(SafetyConfigParameterXmlNode.LandaliaDeviceDescriptionNodePath);

            foreach (XmlNode parameterHubNode in parameterNodes)
            {
                foreach (XmlNode parameterNode in parameterHubNode.ChildNodes)
                {
                    SafetyConfigParameterData safetyParameterModel = new SafetyConfigParameterData();
                    safetyParameterModel.ParameterId = parameterNode.Attributes[SafetyConfigParameterXmlNode.Id].Value;
                    safetyParameterModel.SafetyParameterEnumKeywords = GetSafetyParameterEnumKeywords(parameterNode).ToList();
                    safetyParameterModelList.Add(safetyParameterModel);
                }
            }

            return safetyParameterModelList;
        }

        private IEnumerable<string> GetSafetyParameterEnumKeywords(XmlNode parameterNode)
        {
            // Enum keywords come from child nodes only when the parameter carries the enum
            // attribute; otherwise the list is empty.
            if (parameterNode.Attributes[SafetyConfigParameterXmlNode.EnumParameter] != null)
            {
                foreach (XmlNode enumKeyNode in parameterNode.ChildNodes)
                {
                    yield return enumKeyNode.Attributes[SafetyConfigParameterXmlNode.EnumKey].Value;
                }
            }
        }

        private void UploadParameterDataListWithResourceDescription(List<SafetyConfigParameterData> parameterModelList, string devDescriptionResPath)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(devDescriptionResPath);

            XmlNodeList parameterNodes = document.SelectNodes(SafetyConfigParameterXmlNode.LandaliaDeviceDescriptionResourceNodePath);
            // Shared position counter: the n-th parameter node in the resource file is written
            // into the n-th entry from the description file, so both files must list the same
            // parameters in the same order. A surplus resource node throws
            // ArgumentOutOfRangeException, and a difference in order attaches names to the wrong
            // ids.
            int index = 0;

            foreach (XmlNode parameterHubNode in parameterNodes)
            {
                foreach (XmlNode parameterNode in parameterHubNode.ChildNodes)
                {
                    parameterModelList[index].SafetyParameterGroupName = parameterHubNode.Attributes[SafetyConfigParameterXmlNode.Name].Value;
                    parameterModelList[index].SafetyParameterVariableName = parameterNode.Attributes[SafetyConfigParameterXmlNode.Name].Value;

                    // A missing or empty unit leaves the entry's unit unchanged.
                    if (parameterNode.Attributes[SafetyConfigParameterXmlNode.Unit] != null
                        && parameterNode.Attributes[SafetyConfigParameterXmlNode.Unit].Value != string.Empty)
                    {
                        parameterModelList[index].SafetyParameterUnit = parameterNode.Attributes[SafetyConfigParameterXmlNode.Unit].Value;
                    }

                    parameterModelList[index].SafetyParameterEnumKeywordValues = GetSafetyParameterEnumKeywordValue(parameterNode).ToList();
                    index++;
                }
            }
        }

        private IEnumerable<string> GetSafetyParameterEnumKeywordValue(XmlNode parameterNode)
        {
            // Display values for enum keywords, gathered like GetSafetyParameterEnumKeywords but
            // from the children of the resource node.
            if (parameterNode.Attributes[SafetyConfigParameterXmlNode.SafetyParameterEnumValue] != null)
            {
                foreach (XmlNode enumKeyValueNode in parameterNode.ChildNodes)
                {
                    yield return enumKeyValueNode.Attributes[SafetyConfigParameterXmlNode.Name].Value;
                }
            }
        }
    }
}
