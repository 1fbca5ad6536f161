/*
 * Builds an FDT project from a sequence of generator actions. It refreshes the DTM catalog and
 * creates a project at a temp path. It adds communication DTMs under the project root and EtherCAT
 * device DTMs under a bus channel, then edits each DTM's XML parameter document and writes it back
 * only when a value changed. Each added DTM's system tag is stored as a Guid on the action's
 * mapping or topology item, and the Set methods look the DTM up again by that Guid, so an add must
 * run before its matching parameter call. On dispose, the project is serialized into the
 * controller's "Fdt" repository and the temp file is deleted.
 */
using ISyritiaComponentFramework = Syritia.Components.ISyritiaComponentFramework;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Mediator;
using Syritia.SignalConnection;
using Syritia.Tool;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.Dtms.Common.Interfaces.Common;
using BelneVel.Dtms.Common.Interfaces.EthernetIP;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.ProjectGenerator.Action;
using BelneVel.ProjectGenerator.Mappings;
using BelneVel.ProjectGenerator.Parser;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using Guid = System.Guid;
using IDeviceInfo3 = BelneVel.Dtms.Common.Interfaces.EthernetIP.IDeviceInfo3;
using IServiceProvider = System.IServiceProvider;

namespace BelneVel.ProjectGenerator.Implementation
{
    /// <summary>
    ///     Interface implementation of IFdtProjectCreator.
    /// </summary>
    internal class FdtProjectCreator : LightWeightService, IFdtProjectCreator
    {
        #region members

        /// <summary>
        /// Namespace for EtherCAT-specific elements such as EtherCATDeviceIdentity, PreviousPort
        /// and the PDO lists; with a wrong namespace, Descendants simply returns nothing rather
        /// than failing.
        /// </summary>
        private static readonly XNamespace EcatNameSpace = "x-schema:FDTEtherCATParameterSchema.xml";
        /// <summary>
        /// Namespace for the generic FDT elements (DtmVariable, StringData, VersionInformation) and
        /// for the namespaced name and systemTag attributes.
        /// </summary>
        private static readonly XNamespace FdtNameSpace = "x-schema:FDTDataTypesSchema.xml";
        /// <summary>
        /// Fixed temp path shared by CreateProject, the constructor's cleanup and OnDisposing,
        /// whose File.Exists check on this path decides whether the project is archived.
        /// </summary>
        private readonly string fdtProjectPath;

        /// <summary>
        /// Maps a bus type name from the topology mapping to the Guid compared against a DTM's
        /// BusCategoryValue; an unknown name makes the indexer throw KeyNotFoundException where it
        /// is evaluated.
        /// </summary>
        private static readonly IDictionary<string, Guid> BusTypeMapping = new Dictionary<string, Guid>()
        {
            {"EtherCAT", new Guid("F3D5F96F-BB67-4210-9A8A-0D98B4C426DA")},
            {"EtherNetIP", new Guid("7a4caff3-b89f-4e34-8832-04354de4b77e")},
            {"InterbusPcp", new Guid("655d3f69-b757-4236-8e80-b0f78023b1dd")},
            {"ProfibusDpV1CP5614", new Guid("1db71aab-4ee5-4b6f-b00c-88281db10b91")},
            {"ProfinetIO", new Guid("dfc98364-dab8-493b-bb92-23b3f92febcd")}
        };

        /// <summary>
        /// Backing fields for the lazily resolved services below; each stays null until its
        /// property is first read.
        /// </summary>
        private ISyritiaComponentFramework syritiaComponentFramework;
        private ICommandProvider commandProvider;
        private IGeneratorEnvironment environment;
        private ISyritiaFdtContainer fdtContainer;
        private IFdtMediator2 fdtMediator;
        private ISignalConnectionService signalService;
        /// <summary>
        /// Milliseconds to wait after adding an EtherCAT com DTM; read from configuration in the
        /// constructor.
        /// </summary>
        private readonly int sleepAfterAdd;
        /// <summary>
        /// Milliseconds to wait around reading and writing DTM parameters, also used as the retry
        /// delay in GetDtmParameterDocument.
        /// </summary>
        private readonly int sleepAfterSet;

        #endregion


        #region constructor


        /// <summary>
        /// The environment passed in is stored directly; GeneratorEnvironment falls back to the
        /// service provider only if it is null.
        /// </summary>
        public FdtProjectCreator(IServiceProvider serviceProvider, IGeneratorEnvironment environment) : base(serviceProvider)
        {
            this.environment = environment;
            this.fdtProjectPath = Path.Combine(Path.GetTempPath(), "Fdt.fdt");

            // A leftover file at this path would otherwise make OnDisposing treat it as this run's
            // project and archive it.
            if (File.Exists(this.fdtProjectPath))
            {
                File.Delete(this.fdtProjectPath);
            }

            //Get Parameter from Config
            this.sleepAfterSet = int.TryParse(System.Configuration.ConfigurationManager.AppSettings["SleepAfterSetDTMParameter"],
                                              out int sleepSetDtm)
                                     ? sleepSetDtm
                                     : 400;
            // Each setting falls back to its default when it is missing or not an integer; for
            // example, SleepAfterAddComDTM set to "abc" yields 200 and an unset
            // SleepAfterSetDTMParameter yields 400.
            this.sleepAfterAdd = int.TryParse(System.Configuration.ConfigurationManager.AppSettings["SleepAfterAddComDTM"],
                                              out int sleepAddCom)
                                     ? sleepAddCom
                                     : 200;

            LogHelper.WriteInfo("Generating Fdt project with {0} ms sleep after AddComDTM and {1} ms after SetDTMParameter", this.sleepAfterAdd, this.sleepAfterSet);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Controller that receives the archived project and whose type, firmware and base address
        /// are pushed into the DTMs; when it is null, SetDtmControllerParameters does nothing.
        /// </summary>
        public IDeviceController Controller { get; set; }

        /// <summary>
        ///     returns the registered fdt mediator otherwise null
        /// </summary>
        public ISyritiaComponentFramework SyritiaComponentFramework => this.syritiaComponentFramework
                ?? (this.syritiaComponentFramework = this.ServiceProvider.GetServiceSafe<ISyritiaComponentFramework>());

        /// <summary>
        /// Like the other lazy properties, a null result is not cached, so a service that is
        /// missing now is looked up again on the next access.
        /// </summary>
        public IFdtMediator2 FdtMediator => this.fdtMediator
                ?? (this.fdtMediator = this.ServiceProvider.GetServiceSafe<IFdtMediator2>());

        public IGeneratorEnvironment GeneratorEnvironment => this.environment
                ?? (this.environment = this.ServiceProvider.GetServiceSafe<IGeneratorEnvironment>());

        public ISignalConnectionService SignalService => this.signalService
                ?? (this.signalService = this.ServiceProvider.GetServiceSafe<ISignalConnectionService>());


        private ICommandProvider CommandProvider
        {
            get
            {
                return this.commandProvider
                    ?? (this.commandProvider = this.ServiceProvider.GetServiceSafe<ICommandProvider>());
            }
        }

        private ISyritiaFdtContainer FdtContainer
        {
            get
            {
                return this.fdtContainer
                    ?? (this.fdtContainer = this.ServiceProvider.GetServiceSafe<ISyritiaFdtContainer>());
            }
        }

        /// <summary>
        /// Resolved on every access without caching; the as-cast yields null when the component is
        /// not an ITool.
        /// </summary>
        private ITool ToolMediatorVc => this.SyritiaComponentFramework.GetComponent("BelneVel.ToolMediator.ToolMediatorVC") as ITool;

        #endregion

        #region Public Methods

        /// <summary>
        /// Looks up the catalog entry by name, type and bus category, adds a clone of it under the
        /// project root, and records the clone's system tag as the bus Guid that later parameter
        /// actions use to find it.
        /// </summary>
        public void AddComDtm(AddComDTMAction actionDescription)
        {
            IDtmProxy dtm = GetComDtm(actionDescription);

            if (dtm == null)
            {
                throw MessageHelper.CreateException(ExceptionSource.ProjectPersistency, ProjectGeneratorErrorCode.DtmNotFoundInCatalog, actionDescription.Id);
            }

            // The catalog entry is only a template, so a clone is added to the project; every add
            // method follows this pattern.
            IDtmProxy clone = (IDtmProxy)dtm.Clone(true);

            this.FdtContainer.AddChild(this.FdtContainer.Project, clone);
            this.FdtContainer.EnsureIsInitialized(clone);
            // new Guid throws FormatException if the system tag is not a Guid string.
            actionDescription.DtmMapping.BusGuid = new Guid(clone.SystemTag);
        }

        /// <summary>
        /// Same flow as AddComDtm, but waits the configured sleepAfterAdd before reading the
        /// clone's state and system tag.
        /// </summary>
        public void AddEthercatComDtm(AddEthercatComDTMAction actionDescription)
        {
            IDtmProxy dtm = GetComDtm(actionDescription);

            if (dtm == null)
            {
                throw MessageHelper.CreateException(ExceptionSource.ProjectPersistency, ProjectGeneratorErrorCode.DtmNotFoundInCatalog, actionDescription.Id);
            }

            IDtmProxy clone = (IDtmProxy)dtm.Clone();
            this.FdtContainer.AddChild(this.FdtContainer.Project, clone);
            this.FdtContainer.EnsureIsInitialized(clone);


            Thread.Sleep(this.sleepAfterAdd);
            Debug.WriteLine(
                $@"AddEthercatComDtm:InitializationState:{clone.InitializationState},State:{clone.State}, DtmState:{clone.DtmState}");

            actionDescription.DtmMapping.BusGuid = new Guid(clone.SystemTag);
        }

        /// <summary>
        /// Finds the device DTM in the catalog, first by vendor, product and revision and then
        /// without the revision. It finds the bus to attach to, with one retry, and adds a renamed
        /// clone under that bus's first channel. It imports optional IO connections and stores the
        /// clone's system tag on the topology item for SetEthercatDTMParameters.
        /// </summary>
        public void AddEthercatDTM(AddEthercatDeviceDTMAction actionDescription)
        {
            IDtmProxy hardwareDeviceDtm = this.GetDeviceDtm(actionDescription);

            if (hardwareDeviceDtm == null)
            {
                LogHelper.WriteWarning(
                    $"Could not find DeviceDtm '{actionDescription.Name}' with expected revision '{actionDescription.RevisionNo}', try to find one without specified revision");
                // Second pass ignores only the revision check; vendor and product must still
                // match.
                hardwareDeviceDtm = this.GetDeviceDtm(actionDescription, true);
            }

            if (hardwareDeviceDtm == null)
            {
                // DeviceDTM is not present in catalog
                throw MessageHelper.CreateException(ExceptionSource.ProjectPersistency, ProjectGeneratorErrorCode.DtmNotFoundInCatalog, actionDescription.Id);
            }

            IDtmProxy bus = this.GetDtmProxyBus(actionDescription);

            // retrying can be removed if quality of catalog is better,
            // should be safe because comdtm stays the same during process and projectverfication
            if (bus == null || bus.Children.Count == 0)
            {
                LogHelper.WriteWarning("DtmParent could not be found in Catalog, retry in one second");
                Thread.Sleep(1000);
                bus = this.GetDtmProxyBus(actionDescription); // retry

                if (bus == null || bus.Children.Count == 0)
                {
                    throw MessageHelper.CreateException(ExceptionSource.ProjectPersistency, ProjectGeneratorErrorCode.DtmParentNotFoundInCatalog, actionDescription.Id);
                }
            }

            // The device goes under the first child of the bus; the cast throws
            // InvalidCastException if that child is not a channel proxy.
            IFdtChannelProxy channel = (IFdtChannelProxy)bus.Children[0];

            var clone = (IDtmProxy)hardwareDeviceDtm.Clone();
            // The name is set before AddChild so the project shows the topology name instead of
            // the catalog name.
            clone.Name = actionDescription.Name;

            this.FdtContainer.AddChild(channel, clone);
            this.FdtContainer.EnsureIsInitialized(clone);

            Debug.WriteLine($@"AddEthercatDTM:InitializationState:{clone.InitializationState},State:{clone.State}, DtmState:{clone.DtmState}");
            if (!string.IsNullOrEmpty(actionDescription.IoConnections))
            {
                // Runs after initialization because connection endpoints reference the clone's
                // system tag.
                this.ImportConnections(actionDescription.IoConnections, clone.SystemTag);
            }

            actionDescription.TopologieItem.Guid = new Guid(clone.SystemTag);
        }


        /// <summary>
        /// Idempotent: the project is created at the temp path only when the container has none
        /// yet.
        /// </summary>
        public void CreateProject()
        {
            if (this.FdtContainer.Project != null)
                {
                    return;
                    }
            this.FdtContainer.CreateProject(this.fdtProjectPath);
        }

        public void SetElementParameter(SetElementParametersAction actionDescription)
        {
            // EMPTY FOR FDT
        }

        /// <summary>
        /// Requires AddEthercatDTM to have stored the DTM's Guid on the topology item first. The
        /// parent port and, when requested, the disconnectable flag are edited in one parameter
        /// document, which is written back once and only if either step changed it.
        /// </summary>
        public void SetEthercatDtmParameter(SetEthercatDTMParametersAction actionDescription)
        {
            Thread.Sleep(this.sleepAfterSet);
            IDtmProxy dtmProxy = this.GetDtmProxy(actionDescription.TopologyItem.Guid);

            if (dtmProxy == null)
            {
                throw MessageHelper.CreateException(ExceptionSource.ProjectPersistency, ProjectGeneratorErrorCode.DtmNotAddedToBus, actionDescription.TopologyItem.Name);
            }

            // Reading the document can itself take up to one retry after sleepAfterSet ms when the
            // DTM returns no parameters.
            XDocument xmlDoc = GetDtmParameterDocument(dtmProxy, this.sleepAfterSet);

            bool hasChanged = SetParentPort(actionDescription, xmlDoc);

            if (actionDescription.TopologyItem.IsDisconnectable)
            {
                Thread.Sleep(this.sleepAfterSet);
                // The compound |= always evaluates SetDisconnectable, so the flag is applied even
                // when SetParentPort already reported a change.
                hasChanged |= SetDisconnectable(actionDescription, xmlDoc);
            }

            // SetParameters returning false turns into an ArgumentException naming the Guid and
            // mapping ID.
            if (hasChanged && !dtmProxy.SetParameters(xmlDoc.ToString()))
            {
                throw new ArgumentException($"Parameters not valid on DTM with GUID {actionDescription.TopologyItem.Guid} and Mapping-ID {actionDescription.TopologyItem.MappingId}");
            }
        }

        /// <summary>
        /// The safe input count drives the whole update: only when NumberOfSafeInputs actually
        /// changes are the safe outputs and the safety PDOs updated and the document written back.
        /// For example, with the document holding 0 and NumberOfSafeIoS 8, inputs and outputs
        /// become 8 and sm attributes are added to the safety PDOs. With the inputs already at 8,
        /// nothing is written even if the outputs differ.
        /// </summary>
        public void SetFsoeSafetyParameters(SetFsoeSafetyParametersAction setFsoeSafetyParameters)
        {
            var hasChanged = false;
            Debug.WriteLine($"Guid {setFsoeSafetyParameters.FdtSystemTag} set Safety Parameters");

            IDtmProxy dtmProxy = this.GetDtmProxy(setFsoeSafetyParameters.FdtSystemTag);

            if (dtmProxy == null)
            {
                throw MessageHelper.CreateException(ExceptionSource.ProjectPersistency, ProjectGeneratorErrorCode.DtmNotAddedToBus, setFsoeSafetyParameters.ToString());
            }

            XDocument xmlDoc = GetDtmParameterDocument(dtmProxy, this.sleepAfterSet);

            // SetDtmVariable throws if the variable is absent, so a DTM without NumberOfSafeInputs
            // aborts the action.
            hasChanged |= SetDtmVariable(xmlDoc, "NumberOfSafeInputs", setFsoeSafetyParameters.NumberOfSafeIoS);
            if (hasChanged)
            {
                // The return value is ignored because the write happens anyway once the inputs
                // changed.
                SetDtmVariable(xmlDoc, "NumberOfSafeOutputs", setFsoeSafetyParameters.NumberOfSafeIoS);
                this.SetSafetyPdo(xmlDoc, setFsoeSafetyParameters.NumberOfSafeIoS);
                Thread.Sleep(this.sleepAfterSet);
                if (!dtmProxy.SetParameters(xmlDoc.ToString()))
                {
                    throw new ArgumentException(
                        $"Parameters not valid on DTM with GUID {setFsoeSafetyParameters.TopologieItem.Guid} and Mapping-ID {setFsoeSafetyParameters.Mapping.Id}");
                }

                Thread.Sleep(this.sleepAfterSet);
            }
        }

        /// <summary>
        /// Looks up the com DTM by the bus Guid recorded in AddComDtm and syncs UseDeviceStack with
        /// the mapping. Only when the stack is activated, it also forces NumberOfSafeIOs; the
        /// document is written back only if either value changed.
        /// </summary>
        public void SetProfinetComDtmParameter(SetProfinetComDtmParametersAction actionDescription)
        {
            IDtmProxy clone = this.GetDtmProxy(actionDescription.DtmMapping.BusGuid);

            if (clone == null)
            {
                throw MessageHelper.CreateException(ExceptionSource.ProjectPersistency, ProjectGeneratorErrorCode.DtmNotAddedToBus, actionDescription.DtmMapping.BusGuid.ToString());
            }

            XDocument xmlDoc = GetDtmParameterDocument(clone, this.sleepAfterSet);

            // Materialized once so both helper calls scan the same element list of the same
            // document being edited.
            var dtmVariables = new List<XElement>(xmlDoc.Descendants(FdtNameSpace + "DtmVariable"));

            bool hasChanged = SetProfinetDeviceStack(dtmVariables, actionDescription.DtmMapping.ActivateDeviceStack);

            if (actionDescription.DtmMapping.ActivateDeviceStack)
            {
                hasChanged |= SetProfinetNumberOfSafeIOs(dtmVariables);
            }

            if (hasChanged && !clone.SetParameters(xmlDoc.ToString()))
            {
                throw new ArgumentException($"Parameters not valid on DTM with GUID {actionDescription.DtmMapping.BusGuid} and Mapping-ID {actionDescription.DtmMapping.Id}");
            }
        }

        /// <summary>
        /// Uses the DTM's IDeviceInfo3 interface instead of the XML document. Inside a begin/commit
        /// transaction, it sets whether the device at index numDevices is active and, when it is
        /// activated, names it. Any false return from the interface is reported as
        /// ComDtmParametersCouldNotBeSet.
        /// </summary>
        public void SetEthernetIpComDtmParameter(SetEthernetIpComDtmParametersAction actionDescription)
        {
            IDtmProxy clone = this.GetDtmProxy(actionDescription.DtmMapping.BusGuid);

            if (clone == null)
            {
                throw MessageHelper.CreateException(ExceptionSource.ProjectPersistency, ProjectGeneratorErrorCode.DtmNotAddedToBus, actionDescription.DtmMapping.BusGuid.ToString());
            }

            if (!(clone.EncapsulatedObject is IDeviceInfo3 deviceInfo))
            {
                throw MessageHelper.CreateException(ExceptionSource.ProjectVerification, ProjectGeneratorErrorCode.ComDtmParametersCouldNotBeSet, actionDescription.BusName);
            }

            // The count returned here is passed unchanged as the device index to SetIsActive and
            // SetDeviceName.
            uint numDevices = deviceInfo.GetNumberOfDevices();

            if (!deviceInfo.BeginTransaction())
            {
                throw MessageHelper.CreateException(ExceptionSource.ProjectVerification, ProjectGeneratorErrorCode.ComDtmParametersCouldNotBeSet, actionDescription.BusName);
            }

            bool activateLocalSafetySlave = actionDescription.DtmMapping.ActivateLocalSafetySlave;
            if (!deviceInfo.SetIsActive(numDevices, activateLocalSafetySlave))
            {
                throw MessageHelper.CreateException(ExceptionSource.ProjectVerification, ProjectGeneratorErrorCode.ComDtmParametersCouldNotBeSet, actionDescription.BusName);
            }

            if (activateLocalSafetySlave)
            {
                deviceInfo.SetDeviceName(numDevices, "LandaliaSafetySlave");
            }

            if (!deviceInfo.CommitTransaction())
            {
                throw MessageHelper.CreateException(ExceptionSource.ProjectVerification, ProjectGeneratorErrorCode.ComDtmParametersCouldNotBeSet, actionDescription.BusName);
            }
        }

        /// <summary>
        /// Scans only when the environment forces it or the catalog is empty; see the private
        /// overload.
        /// </summary>
        public void UpdateFdtCatalog()
        {
            this.UpdateFdtCatalog(this.GeneratorEnvironment.ForceCatalogScan);
        }

        /// <summary>
        /// Checks the backing field rather than the property, so nothing happens if the container
        /// was never resolved during this run. Each top-level DTM gets the controller data first,
        /// then its descendants are visited depth-first.
        /// </summary>
        public void SetControllerParametersInFdtProject()
        {
            if (this.fdtContainer == null)
            {
                return;
            }

            foreach (object child in this.FdtContainer.Project.Children)
            {
                if (!(child is IDtmProxy dtmProxy))
                {
                    continue;
                }

                this.SetDtmControllerParameters(dtmProxy, this.Controller);
                this.SetDtmParametersRecursive(dtmProxy);
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Fetches the DTM's parameter XML, retrying once after retryTimeInMillSec when the first
        /// call returns null or empty; a second empty result throws DtmParameterInvalid. Malformed
        /// XML surfaces as the XmlException thrown by XDocument.Parse.
        /// </summary>
        internal static XDocument GetDtmParameterDocument(IDtmProxy dtmProxy, int retryTimeInMillSec)
        {
            string paramAsString = dtmProxy.GetParametersAsString();
            if (string.IsNullOrEmpty(paramAsString))
            {
                Thread.Sleep(retryTimeInMillSec);
                paramAsString = dtmProxy.GetParametersAsString();
            }

            if (string.IsNullOrEmpty(paramAsString))
            {
                throw MessageHelper.CreateException(ExceptionSource.ProjectPersistency, ProjectGeneratorErrorCode.DtmParameterInvalid, dtmProxy.Name);
            }

            return XDocument.Parse(paramAsString);
        }

        /// <summary>
        /// Returns the first DtmVariable whose name attribute equals the identifier, but only if
        /// its descriptor matches type.ToString() (for example typeof(uint) gives "System.UInt32").
        /// The search stops at the first name match, so a matching name with a different or missing
        /// descriptor yields null even if a later element would fit.
        /// </summary>
        internal static XElement GetDtmVariable(IEnumerable<XElement> dtmVariables, string identifier, Type type)
        {
            XElement retElement = null;

            foreach (XElement dtmVariable in dtmVariables)
            {
                var attributeName = dtmVariable.Attribute("name");
                if (attributeName == null || attributeName.Value != identifier)
                {
                    continue;
                }

                var attributeDescriptor = dtmVariable.Attribute("descriptor");
                if (attributeDescriptor == null || attributeDescriptor.Value != type.ToString())
                {
                    break;
                }

                retElement = dtmVariable;
                break;
            }

            return retElement;
        }

        /// <summary>
        /// Requires exactly one EtherCATDeviceIdentity element: zero throws DtmParameterInvalid for
        /// dtmName, more than one throws InvalidOperationException. It therefore never returns
        /// null.
        /// </summary>
        internal static XElement GetEtherCATDeviceIdentityElement(XDocument xmlDoc, string dtmName)
        {
            var list = new List<XElement>(xmlDoc.Descendants(EcatNameSpace + "EtherCATDeviceIdentity"));
            if (list.Count < 1)
            {
                throw MessageHelper.CreateException(ExceptionSource.ProjectPersistency, ProjectGeneratorErrorCode.DtmParameterInvalid, dtmName);
            }

            if (list.Count > 1)
            {
                throw new InvalidOperationException("DTM contains more than one Previous-Port on ECAT");
            }

            return list[0];
        }

        /// <summary>
        /// Guid.ToString() produces the lowercase, hyphenated form without braces, so the lookup
        /// matches only system tags stored in that form.
        /// </summary>
        internal IDtmProxy GetDtmProxy(Guid dtmId)
        {
            return this.FdtContainer.GetDtmProxyBySystemTag(dtmId.ToString());
        }

        /// <summary>
        /// Returns true only when the current string value parses as a bool and differs from the
        /// requested value; an unparseable value is left untouched and reported as unchanged.
        /// </summary>
        internal static bool SetProfinetDeviceStack(IEnumerable<XElement> dtmVariables, bool activate)
        {
            bool hasChanged = false;
            XElement dtmVar = GetDtmVariable(dtmVariables, "UseDeviceStack", typeof(bool));
            if (dtmVar == null)
            {
                throw new InformationNotFoundException("Could not find parameter 'UseDeviceStack' in parameterdocument of ProfinetComDtm", typeof(bool));
            }

            // Get the correct DtmVariable element.
            var dtmVarDescendants = new List<XElement>(dtmVar.Descendants(FdtNameSpace + "StringData"));
            // First() throws InvalidOperationException when the variable has no StringData child;
            // only a missing string attribute gets the descriptive exception below.
            XAttribute element = dtmVarDescendants.First().Attribute("string");

            if (element == null)
            {
                throw new InformationNotFoundException("Unexpected format 'UseDeviceStack' in parameterdocument of ProfinetComDtm", typeof(bool));
            }

            // Set UseDeviceStack to activate.
            if (bool.TryParse(element.Value, out bool actual) && actual != activate)
            {
                // bool.ToString() writes "True" or "False", which bool.TryParse reads back
                // case-insensitively.
                element.SetValue(activate.ToString());
                hasChanged = true;
            }

            return hasChanged;
        }

        /// <summary>
        /// Same lookup as GetDtmVariable, but with the descriptor fixed to "System.UInt16" and the
        /// value forced to 64. For example, a stored "16" becomes "64" and returns true, "64"
        /// returns false, and a non-numeric value is left as is and returns false.
        /// </summary>
        internal static bool SetProfinetNumberOfSafeIOs(IEnumerable<XElement> dtmVariables)
        {
            bool hasChanged = false;
            XElement dtmVar = null;

            // Get the correct DtmVariable element.
            foreach (XElement dtmVariable in dtmVariables)
            {
                var attributeName = dtmVariable.Attribute("name");
                if (attributeName == null || attributeName.Value != "NumberOfSafeIOs")
                {
                    continue;
                }

                var attributeDescriptor = dtmVariable.Attribute("descriptor");
                if (attributeDescriptor == null || attributeDescriptor.Value != "System.UInt16")
                {
                    break;
                }

                dtmVar = dtmVariable;
                break;
            }

            if (dtmVar == null)
            {
                throw new InformationNotFoundException("Could not find parameter 'NumberOfSafeIOs' in parameterdocument of ProfinetComDtm", typeof(bool));
            }

            // Set Option to Max value.
            var dtmVarDescendants = new List<XElement>(dtmVar.Descendants(FdtNameSpace + "StringData"));
            XAttribute element = dtmVarDescendants.First().Attribute("string");

            if (element == null)
            {
                throw new InformationNotFoundException("Unexpected format 'NumberOfSafeIOs' in parameterdocument of ProfinetComDtm", typeof(bool));
            }

            if (uint.TryParse(element.Value, out uint value) && value != 64u)
            {
                element.SetValue("64");
                hasChanged = true;
            }

            return hasChanged;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Archiving is attempted only when the temp project file exists. Any failure, including
        /// one during archiving, is logged and swallowed, so the temp file may remain;
        /// base.OnDisposing runs in every case.
        /// </summary>
        protected override void OnDisposing()
        {
            try
            {
                if (File.Exists(this.fdtProjectPath))
                {
                    this.AddFdtProjectToController();
                    File.Delete(this.fdtProjectPath);
                }
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e);
            }

            base.OnDisposing();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Matches a catalog DTM against the action in three steps. At least one required bus
        /// category must equal the mapped Guid of the topology's bus type. The DTM must be a Device
        /// or DeviceBundle. The root of its XmlDtmInfo must carry manufacturerId, deviceTypeId and
        /// subDeviceType attributes matching vendor, product and, unless ignoreRevision is set,
        /// revision.
        /// </summary>
        private static bool IsExpectedEtherCatDeviceDtm(IDtmProxy dtm, AddEthercatDeviceDTMAction actionDescription, bool ignoreRevision = false)
        {
            string busType = actionDescription.TopologieItem.TopologyMapping.BusType;

            // The mapping is indexed only for required categories, so an unknown bus type throws
            // only when the DTM has a required category.
            if (dtm.BusCategories.All(busCategory => (!busCategory.Required) || busCategory.BusCategoryValue != BusTypeMapping[busType]))
            {
                return false;
            }

            if ((dtm.DtmType == DtmType.Device) || (dtm.DtmType == DtmType.DeviceBundle))
            {
                XDocument deviceDtmXmlInfo = XDocument.Parse(dtm.XmlDtmInfo);
                if (deviceDtmXmlInfo.Root == null)
                {
                    return false;
                }

                var xManufacturerAttribute = deviceDtmXmlInfo.Root.Attribute("manufacturerId");
                var xProductAttribute = deviceDtmXmlInfo.Root.Attribute("deviceTypeId");
                var xRevisionAttribute = deviceDtmXmlInfo.Root.Attribute("subDeviceType");

                if (ignoreRevision)
                {
                    // The subDeviceType attribute must still be present even when its value is not
                    // compared.
                    return (xRevisionAttribute != null) && (xProductAttribute != null) && (xManufacturerAttribute != null) && IdHelper.IsDtmIdEqual(xManufacturerAttribute.Value, actionDescription.VendorId) && IdHelper.IsDtmIdEqual(xProductAttribute.Value, actionDescription.ProductCode);
                }

                return (xRevisionAttribute != null) && (xProductAttribute != null) && (xManufacturerAttribute != null) && IdHelper.IsDtmIdEqual(xManufacturerAttribute.Value, actionDescription.VendorId) && IdHelper.IsDtmIdEqual(xProductAttribute.Value, actionDescription.ProductCode) && IdHelper.IsDtmIdEqual(xRevisionAttribute.Value, actionDescription.RevisionNo);
            }

            return false;
        }

        /// <summary>
        /// Writes the object graph with BinaryFormatter, recording assemblies by simple name.
        /// Serialization and security errors are logged and rethrown to the caller.
        /// </summary>
        private static void SaveProject(object objGraph, Stream stream)
        {
            var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter()
            {
                AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple
            };

            try
            {
                bf.Serialize(stream, objGraph);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                DebugLogger.WriteError(e);
                throw;
            }
            catch (System.Security.SecurityException e)
            {
                DebugLogger.WriteError(e);
                throw;
            }
        }

        /// <summary>
        /// Sets the disconnectable attribute of the identity node to "1" or "0" and reports whether
        /// it changed. The alias is updated only together with a changed disconnectable value, and
        /// only if the alias attribute exists and differs. A missing attribute or an
        /// already-matching value returns false and, for "1", logs a warning.
        /// </summary>
        private static bool SetDisconnectable(SetEthercatDTMParametersAction actionDescription, XDocument xmlDoc)
        {
            var identityNode = GetEtherCATDeviceIdentityElement(xmlDoc, actionDescription.Name);
            XAttribute isAttributeSet = identityNode.Attribute("disconnectable");
            XAttribute aliasAttributeSet = identityNode.Attribute("alias");

            // Callers reach this only when IsDisconnectable is true, so in practice the value is
            // "1".
            string disconnectable = actionDescription.TopologyItem.IsDisconnectable ? "1" : "0";

            bool isTotalySetted = false;
            if (isAttributeSet != null && isAttributeSet.Value != disconnectable)
            {
                isAttributeSet.SetValue(disconnectable);
                isTotalySetted = true;
                // Invariant culture keeps the alias digits free of culture-specific formatting.
                string alias = actionDescription.TopologyItem.Alias.ToString(CultureInfo.InvariantCulture);
                if (aliasAttributeSet != null && aliasAttributeSet.Value != alias)
                {
                   aliasAttributeSet.SetValue(alias);
                   if (disconnectable == "1" && isAttributeSet.Value == disconnectable && aliasAttributeSet.Value == alias)
                   {
                       LogHelper.WriteInfo("Successfully execute Set {0} as disconnectable.", actionDescription.Name);
                   }
                }
            }

            if (!isTotalySetted && disconnectable == "1")
            {
                LogHelper.WriteWarning("Could not set Parameter isDisconnectable of {0}", actionDescription.TopologyItem.Name);
            }

            return isTotalySetted;
        }

        /// <summary>
        /// Updates a uint DtmVariable's StringData value and returns whether it changed. A missing
        /// variable or string attribute is logged with the DTM's name and thrown as
        /// MissingDtmVariable. An unparseable current value is left untouched and returns false.
        /// </summary>
        private static bool SetDtmVariable(XDocument dtmParameter, string parameterName, uint valueToSet)
        {
            // First() throws if the document has no VersionInformation element; the name is used
            // only for error messages.
            var dtmDocumentVersion = dtmParameter.Descendants(FdtNameSpace + "VersionInformation").First();
            XAttribute dtmNameAttribute = dtmDocumentVersion.Attribute("name");
            string dtmName = dtmNameAttribute != null ? dtmNameAttribute.Value : "Unknown Device";

            bool hasChanged = false;
            XElement safetyElement = GetDtmVariable(new List<XElement>(dtmParameter.Descendants(FdtNameSpace + "DtmVariable")), parameterName, typeof(uint));
            if (safetyElement == null)
            {
                LogHelper.WriteError("###  Missing DTM Variable for DTM: {0}, Variable {1}:", dtmName, parameterName);
                throw MessageHelper.CreateException(ExceptionSource.ProjectPersistency, ProjectVerifyErrorCode.MissingDtmVariable, dtmName, parameterName);
            }

            var stringDataElements = new List<XElement>(safetyElement.Descendants(FdtNameSpace + "StringData"));
            XAttribute element = stringDataElements.First().Attribute("string");
            if (element == null)
            {
                LogHelper.WriteError("###  Missing DTM Variable for DTM: {0}, Variable {1}:", dtmName, parameterName);
                throw MessageHelper.CreateException(ExceptionSource.ProjectPersistency, ProjectVerifyErrorCode.MissingDtmVariable, dtmName, parameterName);
            }

            if (uint.TryParse(element.Value, out uint value) && value != valueToSet)
            {
                element.SetValue(valueToSet.ToString(CultureInfo.InvariantCulture));
                hasChanged = true;
            }

            return hasChanged;
        }

        /// <summary>
        /// Saves the open project, replaces the controller's "Fdt" repository with a fresh one
        /// holding a binary-serialized "Fdt.fdt", and then closes the project. The archive update
        /// is always ended in finally, but CloseProject is reached only when everything before it
        /// succeeds.
        /// </summary>
        private void AddFdtProjectToController()
        {
            if (this.fdtContainer == null)
                {
                    return;
            }

            this.fdtContainer.SaveProject();
            IGetRepositoryForToolCommand command = this.CommandProvider.GetCommand<IGetRepositoryForToolCommand>();

            command.ArchiveFolder.Archive.BeginUpdate();

            try
            {
                command.Execute(this.Controller, "Fdt");
                // Removing and recreating the repository drops any earlier project before the new
                // file is written.
                command.Repository.Remove();
                command.Repository.Create();

                using (Stream destination = command.Repository.CreateFile("Fdt.fdt").OpenWrite())
                {
                    SaveProject(this.fdtContainer.Project, destination);
                }
            }
            finally
            {
                command.ArchiveFolder.Archive.EndUpdate();
            }

            this.fdtContainer.CloseProject();
        }

        private IDtmProxy GetComDtm(AddComDTMAction actionDescription)
        {
            // Returns the first catalog entry that passes IsExpectedComDTM, or null when none
            // matches.
            return this.FdtContainer.DtmCatalog.DtmTypes.FirstOrDefault(dtm => this.IsExpectedComDTM(dtm, actionDescription));
        }

        /// <summary>
        /// Deserializes a connection list file as a SerializedConnectionList, reading with
        /// character checks off and whitespace, comments and processing instructions skipped. The
        /// result is cast to IList of Connection, so a type that does not implement it throws
        /// InvalidCastException.
        /// </summary>
        private IEnumerable<IConnection> GetConnections(string vcFile)
        {
            var serializer = new XmlSerializer(typeof(SerializedConnectionList));
            var readerSettings = new XmlReaderSettings()
            {
                CheckCharacters = false,
                IgnoreWhitespace = true,
                IgnoreComments = true,
                IgnoreProcessingInstructions = true,
                Schemas = new XmlSchemaSet()
            };

            using (XmlReader reader = XmlReader.Create(vcFile, readerSettings))
            {
                var result = (IList<Syritia.SignalConnection.Connection>)serializer.Deserialize(reader);

                return result;
            }
        }

        /// <summary>
        /// Catalog order decides which DTM wins when several match.
        /// </summary>
        private IDtmProxy GetDeviceDtm(AddEthercatDeviceDTMAction actionDescription, bool ignoreRevision = false)
        {
            return this.FdtContainer.DtmCatalog.DtmTypes.FirstOrDefault(dtm => IsExpectedEtherCatDeviceDtm(dtm, actionDescription, ignoreRevision));
        }

        /// <summary>
        ///     Find a bus proxy in the catalog
        /// </summary>
        /// <returns></returns>
        private IDtmProxy GetDtmProxyBus(AddEthercatDeviceDTMAction actionDescription)
        {
            // Walks up the topology from the device's parent. It returns the first GatewayDTM
            // ancestor whose project DTM supports the EtherCAT category; if it reaches the top
            // without one, it falls back to the com DTM recorded by ComDtmParentAction. When the
            // device has no parent at all, the loop never runs and null is returned.
            IDtmProxy retVal = null;

            TopologieElement parent = actionDescription.TopologieItem.GetParent();
            while (parent != null)
            {
                if (parent.Mapping != null && parent.Mapping.MappingType == MappingType.GatewayDTM)
                {
                    IDtmProxy dtm = this.GetDtmProxy(parent.Guid);

                    if (dtm.BusCategories.Any(busCategory => (busCategory.Supported) && (busCategory.BusCategoryValue == BusTypeMapping["EtherCAT"])))
                    {
                        retVal = dtm;
                        break;
                    }
                }

                parent = parent.GetParent();
                if (parent == null)
                {
                    // Fallback is taken right after moving past the topmost ancestor.
                    retVal = this.GetDtmProxy(actionDescription.ComDtmParentAction.DtmMapping.BusGuid);
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Resolves the version folder name: the "Barcode" parameter is parsed for an article
        /// number, which selects a BSI CSV file whose parsed header Product value is returned.
        /// </summary>
        private string GetKrcVersion()
        {
            //extract version number
            string barcode = this.environment.GetParameter("Barcode");

            BarcodeParameter articleInfo = BarcodeParser.Parse(barcode);

            //get the corresponding xml file
            string pathToArticleInfoCsv = SapInputReader.CreateBsiFullPath(new FileSystemAccess(), this.environment, environment.BsiCsvPaths, articleInfo.ArticleNumber);

            var bsiParser = new BsiParser(this.ServiceProvider);

            BsiParameter bsiParameter = bsiParser.Parse<BsiParameter>(pathToArticleInfoCsv);

            // Parse version from Header
            return bsiParameter.Header.Product;
        }

        /// <summary>
        /// Returns the first PDO whose namespaced name attribute, lowercased, contains name;
        /// callers must pass name in lowercase for the match to work.
        /// </summary>
        private XElement GetPdo(IEnumerable<XElement> pdoList, string name)
        {
            foreach (XElement pdo in pdoList)
            {
                XAttribute attribute = pdo.Attribute(FdtNameSpace + "name");
                if (attribute != null && attribute.Value.ToLower().Contains(name))
                {
                    return pdo;
                }
            }

            return null;
        }

        /// <summary>
        /// Copies connections from RootPath/IoConnectionsPath/version/connectionListFile into the
        /// signal service, with the version taken from GetKrcVersion. The {SystemTag} placeholder
        /// in each endpoint is replaced with the new DTM's system tag. A missing file is ignored
        /// without logging.
        /// </summary>
        private void ImportConnections(string connectionListFile, string systemTag)
        {
                this.ToolMediatorVc.IsProjectModified = true;
            if (this.environment == null)
                {
                return;
            }

            string version = this.GetKrcVersion();

            string ioConnectionsPath = Path.Combine(this.environment.RootPath, this.environment.IoConnectionsPath);
            ioConnectionsPath = Path.Combine(ioConnectionsPath, version);

            string connectionListFilePath = Path.Combine(Path.Combine(ioConnectionsPath, connectionListFile));

            if (!File.Exists(connectionListFilePath))
            {
                return;
            }

            IConnectionList connectionList = this.SignalService.Connections;

            foreach (IConnection connection in this.GetConnections(connectionListFilePath))
            {
                this.ReplacedSystemTag(connection, systemTag);
                connectionList.AddConnection(connection);
            }
        }

        /// <summary>
        /// A com DTM matches only by exact name, Communication type, and a single bus category
        /// whose name equals the action's bus type.
        /// </summary>
        private bool IsExpectedComDTM(IDtmProxy dtm, AddComDTMAction actionDescription)
        {
            return dtm.Name == actionDescription.Name &&
                    dtm.DtmType == DtmType.Communication &&
                    dtm.BusCategories.Count == 1 &&
                    dtm.BusCategories[0].BusCategoryName == actionDescription.BusType;
        }

        /// <summary>
        /// Replaces every occurrence of {SystemTag} in both endpoint signal names; names without
        /// the placeholder are left unchanged.
        /// </summary>
        private void ReplacedSystemTag(IConnection connection, string systemTag)
        {
            if (connection.To.SignalSystemName.Contains("{SystemTag}"))
            {
                connection.To.SignalSystemName = connection.To.SignalSystemName.Replace("{SystemTag}", systemTag);
            }

            if (connection.From.SignalSystemName.Contains("{SystemTag}"))
            {
                connection.From.SignalSystemName = connection.From.SignalSystemName.Replace("{SystemTag}", systemTag);
            }
        }

        /// <summary>
        /// Skips System DTMs, a null controller, and DTMs whose encapsulated object is not
        /// IControllerData. Null controller fields are passed as empty strings.
        /// </summary>
        private void SetDtmControllerParameters(IDtmProxy dtmProxy, IDeviceController controller)
        {
            if (dtmProxy.DtmType == DtmType.System)
            {
                return;
            }

            if (controller == null)
            {
                return;
            }

            var controllerData = dtmProxy.EncapsulatedObject as IControllerData;
            controllerData?.SetControllerData(controller.ControllerType ?? string.Empty, controller.FirmwareVersion ?? string.Empty, controller.BaseAddress ?? string.Empty);
        }

        /// <summary>
        /// Descendants are handled before their parent's own controller data is set; the parent
        /// itself is handled by the caller.
        /// </summary>
        private void SetDtmParametersRecursive(IDtmProxy proxy)
        {
            foreach (IDtmProxy child in proxy.DtmChildren)
            {
                this.SetDtmParametersRecursive(child);
                this.SetDtmControllerParameters(child, this.Controller);
            }
        }

        /// <summary>
        /// Points the device's PreviousPort at its topology parent, creating the element with empty
        /// systemTag and port attributes when absent. Items with no parent or a root parent return
        /// false. The port is written only when the topology item has a ParentPort; for example, a
        /// new element with ParentPort null gets the parent Guid but keeps an empty port.
        /// </summary>
        private bool SetParentPort(SetEthercatDTMParametersAction actionDescription, XDocument xmlDoc)
        {
            bool hasChanged = false;

            var parent = actionDescription.TopologyItem.GetParent();
            if (parent == null || parent.IsRootElement())
            {
                // old BusStructure --> no parents to set
                return false;
            }

            XElement identityNode = GetEtherCATDeviceIdentityElement(xmlDoc, actionDescription.Name);
            if (identityNode == null)
            {
                LogHelper.WriteWarning(
                    $"Cannot set parent port for bustopology, due to unidentified fieldbus device '{actionDescription.TopologyItem.Name}'.");
                return false;
            }

            XElement previousPort = identityNode.Element(EcatNameSpace + "PreviousPort");
            if (previousPort == null)
            {
                previousPort = new XElement(EcatNameSpace + "PreviousPort",
                    new XAttribute(FdtNameSpace + "systemTag", string.Empty), new XAttribute("port", string.Empty));
                identityNode.Add(previousPort);
                hasChanged = true;
            }

            XAttribute systemTagAttribute = previousPort.Attribute(FdtNameSpace + "systemTag");
            XAttribute portAttribute = previousPort.Attribute("port");
            if (systemTagAttribute != null)
            {
                if (systemTagAttribute.Value != parent.Guid.ToString())
                {
                    systemTagAttribute.SetValue(parent.Guid.ToString());
                    hasChanged = true;
                }
            }

            if (portAttribute != null && actionDescription.TopologyItem.ParentPort != null && portAttribute.Value != actionDescription.TopologyItem.ParentPort)
            {
                portAttribute.SetValue(actionDescription.TopologyItem.ParentPort);
                hasChanged = true;
            }

            return hasChanged;
        }

        /// <summary>
        /// Adjusts the sm attribute of the first rx and first tx PDO whose name contains "safety".
        /// A value of 0 removes it, and any other value adds 2 on rx or 3 on tx only when the
        /// attribute is absent, leaving an existing value untouched.
        /// </summary>
        private void SetSafetyPdo(XDocument dtmParameter, uint valueToSet)
        {
            IEnumerable<XElement> rxPdos = dtmParameter.Descendants(EcatNameSpace + "RxPdoList").Descendants(EcatNameSpace + "Pdo");
            XElement rxFsoe = this.GetPdo(rxPdos, "safety");
            if (rxFsoe != null)
            {
                if (valueToSet == 0)
                {
                    rxFsoe.RemoveAttribute("sm");
                }
                else if (rxFsoe.Attribute("sm") == null)
                {
                    rxFsoe.Add(new XAttribute("sm", 2));
                }
            }

            IEnumerable<XElement> txPdos = dtmParameter.Descendants(EcatNameSpace + "TxPdoList").Descendants(EcatNameSpace + "Pdo");
            var txFsoe = this.GetPdo(txPdos, "safety");
            if (txFsoe != null)
            {
                if (valueToSet == 0)
                {
                    txFsoe.RemoveAttribute("sm");
                }
                else if (txFsoe.Attribute("sm") == null)
                {
                    txFsoe.Add(new XAttribute("sm", 3));
                }
            }
        }

        /// <summary>
        /// Runs only when forced or when the catalog is empty. With a mediator, the update is
        /// delegated to it. Otherwise the container's update is started and this thread blocks
        /// until CatalogUpdated fires, then the catalog is saved. The count is logged on every
        /// call.
        /// </summary>
        private void UpdateFdtCatalog(bool force)
        {
            if (force || (this.FdtContainer.DtmCatalog.DtmTypes.Count == 0))
            {
                if (this.FdtMediator != null)
                {
                    this.FdtMediator.SilentUpdateCatalog(true);
                }
                else
                {
                    if (SynchronizationContext.Current != null)
                    {
                        // Disable any application synchronization context. Do not wait for updating catalog, which could be in conflict with application source code that runs in the current(same) thread context
                        SynchronizationContext.SetSynchronizationContext(null);
                    }

                    var done = new AutoResetEvent(false);

                    // The handler is attached before StartUpdateCatalog so an event raised
                    // immediately is not missed; WaitOne has no timeout, so the call blocks until
                    // the event fires.
                    this.FdtContainer.CatalogUpdated += (sender, e) =>
                    {
                        done.Set();
                    };

                    this.FdtContainer.StartUpdateCatalog();

                    // Wait catalogue is updated
                    done.WaitOne();

                    this.FdtContainer.SaveCatalog();
                }
            }

            LogHelper.WriteInfo("{0} Dtms found in Catalog.", this.FdtContainer.DtmCatalog.DtmTypes.Count);
        }

        #endregion
    }
}
