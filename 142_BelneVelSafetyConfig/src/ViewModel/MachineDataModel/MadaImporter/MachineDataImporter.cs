/*
 * Loads safety machine data from the controller's model parameter set, Denavit-Hartenberg
 * kinematics and .dat and .xml files, either writing the values into the safety machine data
 * (ImportMachineData) or only listing where they differ (GetMachineDataDifferences). Both runs
 * follow the same path: build the model parameter data and DH data, then walk every safety machine
 * data value. Values present in the model set are taken directly; the rest go to XmlTagProcessor,
 * which resolves DH tags at once and queues file tags in the per-run dictionaries.
 * DatFileMadaImport and XmlFileMadaImport then read the queued files, and configured overwrites
 * are applied last so they take precedence over file values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.MachineData;
using BelneVel.SafetyConfig.Resources;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.MachineDataModel.MadaComparer;
using BelneVel.SafetyConfig.ViewModel.ValueData;

namespace BelneVel.SafetyConfig.ViewModel.MachineDataModel.MadaImporter
{
    [ExcludeFromAutomaticTest]
    public sealed class MachineDataImporter : IMachineDataImporter, IDisposable
    {
        #region private members

        private readonly IMadaBuilder madaBuilder;
        private readonly IBusDescriptionParser busDescriptionParser;
        private readonly String configDirectory;
        private readonly IDeviceController deviceController;
        private readonly IKernelSystemProvider kernelSystemProvider;
        private readonly String dataDirectory;
        private readonly ISafetyMachineData safetyMachineData;
        private readonly IMadaServicesFactory madaServicesFactory;
        private readonly ISafetyConfigData safetyConfigData;

        /// <summary>
        /// Per-run queues filled by XmlTagProcessor and consumed by the dat and xml import steps;
        /// regExDictionary caches one Regex per pattern text.
        /// </summary>
        private IList<XmlFileEntry> complexMadaEntryList;
        private Dictionary<String, Dictionary<string, IList<DatFileEntry>>> datFileDictionary;
        private Dictionary<String, Regex> regExDictionary;
        private Dictionary<String, IList<XmlFileEntry>> xmlFileDictionary;

        #endregion

        #region constructor

        /// <summary>
        /// The directories are checked by SCHelpers.CheckDirParam against their constant names;
        /// safetyConfigData may be null, which IsAnyOverwrites treats as having no overwrites.
        /// </summary>
        public MachineDataImporter(ISafetyMachineData safetyMachineData,
                                    IDeviceController deviceController,
                                    IMadaServicesFactory madaServicesFactory,
                                    IBusDescriptionParser busDescriptionParser,
                                    String dataDirectory,
                                    String configDirectory,
                                    IKernelSystemProvider kernelSystemProvider,
                                    ISafetyConfigData safetyConfigData,
                                    IMadaBuilder madaBuilder)
        {
            SCHelpers.CheckDirParam(dataDirectory, Constants.DataDirectory);
            SCHelpers.CheckDirParam(configDirectory, Constants.ConfigDirectory);

            if (safetyMachineData == null)
            {
                throw new ArgumentNullException("safetyMachineData");
            }

            if (kernelSystemProvider == null)
            {
                throw new ArgumentNullException("kernelSystemProvider");
            }

            if (madaBuilder == null)
            {
                throw new ArgumentNullException("madaBuilder");
            }

            this.safetyMachineData = safetyMachineData;
            this.kernelSystemProvider = kernelSystemProvider;
            this.madaBuilder = madaBuilder;
            this.dataDirectory = dataDirectory;
            this.configDirectory = configDirectory;
            this.deviceController = deviceController;
            this.madaServicesFactory = madaServicesFactory;
            this.busDescriptionParser = busDescriptionParser;
            this.safetyConfigData = safetyConfigData;
        }

        #endregion



        #region public methods

        /// <summary>
        /// Compares the paramdata between the .xml, .dat,... files and the machinedata.
        /// </summary>
        /// <returns>
        /// Returns a list of the different parameters.
        /// </returns>
        [Obsolete("Use GetMachineDataDifferences instead.")]
        public IList<ParameterCompareData> Compare()
        {
            return GetMachineDataDifferences();
        }

        /// <summary>
        /// Imports all Safety Machine Data from the .xml, .dat,... files.
        /// </summary>
        [Obsolete("Use ImportMachineData instead.")]
        public void DoImport()
        {
            ImportMachineData();
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Get list of machine data values which have different values between the .xml, .dat,... files and the machine data manager.
        /// </summary>
        /// <returns>
        /// Returns the different machine data values.
        /// </returns>
        public IList<ParameterCompareData> GetMachineDataDifferences()
        {
            IList<ParameterCompareData> differences = new List<ParameterCompareData>();
            // The collections are recreated on each call, so entries queued by an earlier run are
            // never processed again.
            complexMadaEntryList = new List<XmlFileEntry>();
            regExDictionary = new Dictionary<String, Regex>();
            datFileDictionary = new Dictionary<String, Dictionary<String, IList<DatFileEntry>>>();
            xmlFileDictionary = new Dictionary<String, IList<XmlFileEntry>>();

            // These two calls sit outside the try, so a failure while building model data or
            // reading DH parameters reaches the caller without the tracing and wrapping below.
            IModelParamData modelParameterData = madaBuilder.BuildModelParamData(madaServicesFactory, deviceController, busDescriptionParser);
            DhParamData dhData = GetDhParameterData();

            try
            {
                // Order matters: this pass fills the dat and xml queues that the next two calls
                // read, and the overwrite comparison must come last because it replaces file-based
                // differences.
                differences = CompareSafetyMachineDataValues(modelParameterData, dhData, differences);
                // The flag and list mirror compareOnly and diffList of XmlTagProcessor: true with
                // a list here, false with null in ImportMachineData.
                DatFileMadaImport.ProcessFiles(datFileDictionary, dataDirectory, true, differences);
                XmlFileMadaImport.DoXmlImport(xmlFileDictionary, complexMadaEntryList, configDirectory, true, differences);
                differences = CompareOverwrites(differences);
            }
            catch (Exception innerException)
            {
                // A localized SafetyConfigException is rethrown as it is; anything else is traced
                // and wrapped as MadaCompareFailed with the original kept as the inner exception.
                var ex = innerException as SafetyConfigException;

                SCHelpers.Trace.WriteLine(TraceEventType.Error, Resources.SafetyConfig.CouldNotImportMachineDataFromFiles);
                SCHelpers.Trace.WriteException(innerException, ex == null || !ex.IsLocalized);

                if (innerException is SafetyConfigException && ex != null && ex.IsLocalized)
                {
                    throw;
                }

                throw new SafetyConfigException(SafetyConfigExceptionType.MadaCompareFailed, innerException);
            }

            return differences;
        }

        /// <summary>
        /// Imports all Safety Machine Data from the .xml, .dat,... files.
        /// </summary>
        public void ImportMachineData()
        {
            try
            {
                // Unlike the compare path, building the model data and DH data happens inside the
                // try, so their failures are wrapped as MadaImportFailed.
                complexMadaEntryList = new List<XmlFileEntry>();
                regExDictionary = new Dictionary<String, Regex>();
                datFileDictionary = new Dictionary<String, Dictionary<String, IList<DatFileEntry>>>();
                xmlFileDictionary = new Dictionary<String, IList<XmlFileEntry>>();

                IModelParamData modelParameterData = madaBuilder.BuildModelParamData(madaServicesFactory, deviceController, busDescriptionParser);
                DhParamData dhData = GetDhParameterData();

                // Direct values are set first, then file values, then overwrites, so a configured
                // overwrite wins over anything read from files.
                SetSafetyMachineDataValues(modelParameterData, dhData);
                DatFileMadaImport.ProcessFiles(datFileDictionary, dataDirectory, false, null);
                XmlFileMadaImport.DoXmlImport(xmlFileDictionary, complexMadaEntryList, configDirectory, false, null);
                ProcessOverwrites();
            }
            catch (Exception innerException)
            {
                var ex = innerException as SafetyConfigException;

                SCHelpers.Trace.WriteLine(TraceEventType.Error, Resources.SafetyConfig.CouldNotImportMachineDataFromFiles);
                SCHelpers.Trace.WriteException(innerException, ex == null || !ex.IsLocalized);

                if (innerException is SafetyConfigException && ex != null && ex.IsLocalized)
                {
                    throw;
                }

                throw new SafetyConfigException(SafetyConfigExceptionType.MadaImportFailed, innerException);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Copies each DH sequence of the main kinematic into arrays of DhParamData, whose property
        /// names are what DH tags refer to by reflection; returns null when no DH parameters are
        /// reported, and DH-tagged values are then left untouched.
        /// </summary>
        private DhParamData GetDhParameterData()
        {
            DhParamData dhData = null;

            SafetyMachineDataService madaSvcs = new SafetyMachineDataService(madaServicesFactory);
            var mainKinematic = madaSvcs.GetMainKinematic(deviceController);
            IEnvironmentContext context = madaServicesFactory.GetEnvironmentContext(deviceController);
            DenavitHartenbergParameters? dh = madaServicesFactory.GetMadaServices(context).GetDhParameters(mainKinematic);

            if (dh != null)
            {
                dhData = new DhParamData
                    {
                        DH_a = dh.Value.A.ToArray(),
                        DH_alpha = dh.Value.Alpha.ToArray(),
                        DH_d = dh.Value.D.ToArray(),
                        DH_theta = dh.Value.Theta.ToArray(),
                        DH_elDH = dh.Value.Eldh.ToArray(),
                        DH_PDH1Ro = dh.Value.Pdh1Ro.ToArray(),
                        DH_RDH1Ro = dh.Value.Rdh1Ro.ToArray(),
                        DH_PWpDHn = dh.Value.Pwpdhn.ToArray(),
                        DH_RWpDHn = dh.Value.Rwpdhn.ToArray()
                    };
            }

            return dhData;
        }

        /// <summary>
        /// Returns the same list it was given, with differences appended. Values whose Id is in the
        /// model parameter set are compared directly; all others go through their tag expression,
        /// which compares DH values immediately and only queues file-based ones.
        /// </summary>
        private IList<ParameterCompareData> CompareSafetyMachineDataValues(IModelParamData modelParameterData, DhParamData denavitHartenbergData, IList<ParameterCompareData> differences)
        {
            IList<ParameterCompareData> result = differences;

            foreach (IInternalValueData valueData in safetyMachineData.Values)
            {
                if (modelParameterData.Parameters.ContainsKey(valueData.Id))
                {
                    MachineDataComparer.CompareValue(valueData, modelParameterData.Parameters[valueData.Id], result);
                }
                else
                {
                    XmlTagProcessor.ProcessExpression(valueData, denavitHartenbergData, valueData.Parameter.Tag, null, null, regExDictionary, xmlFileDictionary, datFileDictionary, complexMadaEntryList, true, result);
                }
            }

            return result;
        }

        /// <summary>
        /// Import counterpart of CompareSafetyMachineDataValues: the same split, but values are set
        /// and no list is kept.
        /// </summary>
        private void SetSafetyMachineDataValues(IModelParamData modelParameterData, DhParamData denavitHartenbergData)
        {
            foreach (IInternalValueData valueData in safetyMachineData.Values)
            {
                if (modelParameterData.Parameters.ContainsKey(valueData.Id))
                {
                    MadaParameter.SetValue(valueData, modelParameterData.Parameters[valueData.Id]);
                }
                else
                {
                    XmlTagProcessor.ProcessExpression(valueData, denavitHartenbergData, valueData.Parameter.Tag, null, null, regExDictionary, xmlFileDictionary, datFileDictionary, complexMadaEntryList, false, null);
                }
            }
        }



        /// <summary>
        /// False when safetyConfigData or its OverwriteEntries is null, or when the overwrite
        /// collection is empty.
        /// </summary>
        private bool IsAnyOverwrites()
        {
            return safetyConfigData?.OverwriteEntries != null && safetyConfigData.OverwriteEntries.Overwrites.Any();
        }

        private void ProcessOverwrites()
        {
            if (!IsAnyOverwrites())
            {
                return;
            }

            foreach (IInternalValueData valueData in safetyMachineData.Values)
            {
                SafetyOverwriteEntry overwriteEntry = safetyConfigData.OverwriteEntries.GetOverwrite(valueData.Id);

                // Overwrites whose text cannot be converted to the parameter's type are skipped,
                // leaving the imported value in place.
                if (overwriteEntry == null || !FormatHelpers.IsConvertible(valueData, overwriteEntry.Value))
                {
                    continue;
                }

                // The value produced by the import is saved on the entry before it is replaced,
                // even when the two are already equal.
                overwriteEntry.OriginalValue = valueData.CurrentValue;

                if (valueData.CurrentValue == overwriteEntry.Value)
                {
                    continue;
                }

                MadaParameter.SetValue(valueData, overwriteEntry.Value);
            }
        }

        /// <summary>
        /// Replaces the file-based difference of each overwritten parameter with a comparison
        /// against the overwrite value. Example: current value 3, file value 5, overwrite 3; the
        /// 3-to-5 difference is removed and comparing 3 with 3 adds nothing, so the parameter is
        /// not reported.
        /// </summary>
        private IList<ParameterCompareData> CompareOverwrites(IList<ParameterCompareData> differenceList)
        {
            if (!IsAnyOverwrites())
            {
                return differenceList;
            }

            foreach (IValueData valueData in safetyMachineData.Values)
            {
                var internalValueData = (IInternalValueData)valueData;
                SafetyOverwriteEntry overwriteEntry = safetyConfigData.OverwriteEntries.GetOverwrite(internalValueData.Id);

                if (overwriteEntry == null)
                {
                    continue;
                }

                // An unconvertible overwrite is skipped here. This parameter keeps its
                // file-based difference.
                if (!FormatHelpers.IsConvertible(internalValueData, overwriteEntry.Value))
                {
                    continue;
                }

                // Only the first difference with this Id is removed; when none exists, null is
                // passed to Remove and no entry matches.
                ParameterCompareData difference = differenceList.FirstOrDefault(difference1 => difference1.ParameterValueData.Id == internalValueData.Id);
                differenceList.Remove(difference);

                // The overwrite text goes through the string overload, so it is parsed by type
                // just like file text.
                MachineDataComparer.CompareValue(internalValueData, overwriteEntry.Value, differenceList);
            }

            return differenceList;
        }

        #endregion

    }
}
