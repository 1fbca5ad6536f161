/*
 * Checks a generated project against the ordered action descriptions that produced it, and throws
 * a user-error exception for the first category of mismatch it finds. StartAnalyse opens the
 * solution through a command and takes the cell and its first device controller. It then
 * deserializes that controller's Fdt.fdt repository file into the FDT container and runs the
 * checks in turn: external files, EtherCAT and other com DTMs, per-bus device DTMs, controller
 * components, FSoE parameters, named controller properties with the robot catalog, and
 * CabCtrl.xml. Services are resolved once at construction. The cell and the loaded container are
 * state shared by every check, so container-based checks can only run after LoadProject. A finally
 * block saves and closes the FDT project and closes the solution, whether the checks pass or
 * throw.
 */
namespace BelneVel.ProjectGenerator.Implementation
{
    using Syritia.Fdt.Container;
    using Syritia.ObjectStore.DomainObjects;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.AtomsServicesInterfaces;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.CoreUtil.ExceptionHandling;
    using BelneVel.ProjectGenerator.Action;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Security;
    using System.Xml.Linq;
    using BelneVel.ProjectGenerator.Mappings;

    public class ProjectVerifier
    {
        /// <summary>
        /// XML namespaces that qualify names read from DTM parameter documents: EcatNameSpace for
        /// the PreviousPort element, and FdtNameSpace for DtmVariable, StringData, systemTag and
        /// busAddress.
        /// </summary>
        private static readonly XNamespace EcatNameSpace = "x-schema:FDTEtherCATParameterSchema.xml";
        private static readonly XNamespace FdtNameSpace = "x-schema:FDTDataTypesSchema.xml";
        private readonly IGeneratorEnvironment environment;

        /// <summary>
        /// Source of every expected value; each Extract method filters this sequence by action
        /// type.
        /// </summary>
        private readonly IOrderedEnumerable<ActionDescription> orderedActionDescriptions;
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// Filled by GetServices through "as" casts, so each of these is null if the provider has
        /// no matching service. theCell stays unset until StartAnalyse assigns it.
        /// </summary>
        private IAtomsServices atomsServices;
        private BelneVel.AtomsServices.Interfaces.ICommandProvider commandProvider;
        private ISyritiaFdtContainer fdtContainer;
        private ICell theCell;

        public ProjectVerifier(IOrderedEnumerable<ActionDescription> orderedActionDescriptions, IServiceProvider serviceProvider, IGeneratorEnvironment environment)
        {
            this.serviceProvider = serviceProvider;
            this.environment = environment;
            this.orderedActionDescriptions = orderedActionDescriptions;

            // Services are resolved here, once, so they must already be registered in the provider
            // when the verifier is constructed.
            this.GetServices();
        }

        /// <summary>
        /// Entry point: a null or empty path is rejected before anything is opened, and every later
        /// failure surfaces as an exception carrying a ProjectVerifyErrorCode.
        /// </summary>
        public void StartAnalyse(string projectPath)
        {
            if (string.IsNullOrEmpty(projectPath))
            {
                throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.InvalidProjectPath);
            }
            IOpenSolutionCommand openSolutionCommand = this.commandProvider.GetCommand<IOpenSolutionCommand>();
            // A null Solution after Execute is the only sign that the open failed; it is reported
            // as InvalidSolution.
            openSolutionCommand.Execute(projectPath);
            if (openSolutionCommand.Solution == null)
            {
                throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.InvalidSolution);
            }

            // Everything after the solution is open runs inside this try, so the finally block
            // saves and closes the FDT project and closes the solution even when a check throws.
            try // try..finally to unload projekt in any case
            {
                if (this.atomsServices != null)
                {
                    // Later checks read DeviceControllers[0] and its ExternalFiles from this cell.
                    this.theCell = this.atomsServices.TheCell;
                }

                // The external-file check needs only the cell, so it runs before the FDT data is
                // loaded.
                IEnumerable<string> allExternallyAddedFiles = this.ExtractExternallyAddedFilesFromActions();
                this.CheckIfExternalFileExistsInProject(allExternallyAddedFiles);

                // Only the first device controller of the cell is verified.
                IDeviceController deviceController = this.theCell.DeviceControllers[0];
                if (deviceController == null)
                {
                    throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.NoControllerFound);
                }

                IGetRepositoryForToolCommand getRepositoryForToolCommand = this.commandProvider.GetCommand<IGetRepositoryForToolCommand>();
                // Asks for the controller's repository for the "Fdt" tool; the Fdt.fdt file in it
                // holds the serialized IProject that is loaded below.
                getRepositoryForToolCommand.Execute(deviceController, "Fdt");

                using (var fdtStream = getRepositoryForToolCommand.Repository.GetFile("Fdt.fdt").OpenRead())
                {
                    // With the Simple assembly style, the types in the stream are bound by simple
                    // assembly name, without requiring an exact version match.
                    var serializer = new BinaryFormatter { AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple };

                    try
                    {
                        var fdtData = (IProject)serializer.Deserialize(fdtStream);
                        // After LoadProject, fdtContainer.Project and GetDtmProxyBySystemTag serve
                        // every later DTM check.
                        this.fdtContainer.LoadProject(fdtData);
                    }
                    catch (SerializationException ser)
                    {
                        throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.FdtContainerInvalid, ser);
                    }
                    catch (SecurityException secex)
                    {
                        throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.FdtContainerInvalid, secex);
                    }

                    // Top-level project nodes; com DTMs are expected directly under the project
                    // root and are matched against these by name.
                    var projectNodes = this.fdtContainer.Project.Children.ToList();

                    List<AddEthercatComDTMAction> singleBusesInActions = ExtractECATComDtmActions(this.orderedActionDescriptions);
                    CheckIfProjectContainsExpectedComDtms(singleBusesInActions, projectNodes);

                    IEnumerable<AddEthercatDeviceDTMAction> ethercatDeviceDtmActions = ExtractEthercatDtmActions(this.orderedActionDescriptions);

                    // The names of the EtherCAT com DTM actions double as bus names: devices are
                    // grouped by BusName, and each bus is found in the project as a root node of
                    // that name.
                    List<string> busNames = singleBusesInActions.Select(cda => cda.Name).ToList();
                    this.CheckBusses(busNames, ethercatDeviceDtmActions);

                    // Non-EtherCAT com DTMs, such as gateways, are checked against the same root
                    // nodes, but separately, so their failures are counted apart from those of the
                    // EtherCAT buses.
                    var comDTMActionsThatAreNotReferencingDevices = ExtractComDtmActions(this.orderedActionDescriptions);
                    CheckIfProjectContainsExpectedComDtms(comDTMActionsThatAreNotReferencingDevices, projectNodes);

                    List<AddControllerComponentAction> controllerComponentActions = ExtractControllerComponentActions(this.orderedActionDescriptions);
                    List<IControllerComponent> controllerComponents = deviceController.ControllerComponents.ToList();
                    this.CheckExpectedControllerComponents(controllerComponentActions, controllerComponents);

                    // SingleOrDefault throws InvalidOperationException when the actions contain
                    // more than one SetFsoeSafetyParametersAction; with none, the FSoE check is
                    // skipped.
                    SetFsoeSafetyParametersAction fsoeSafetyAction = this.orderedActionDescriptions.SingleOrDefault(x => x is SetFsoeSafetyParametersAction) as SetFsoeSafetyParametersAction;
                    if (fsoeSafetyAction != null)
                    {
                        this.CheckExpectedFsoeParameters(fsoeSafetyAction);
                    }
                }

                List<SetNamedDomainObjectPropertyAction> setNamedDomainObjectPropertyActions = ExtractSetNamedDomainObjectPropertyActions(this.orderedActionDescriptions);
                // The catalog check is nested here because it looks for the RobotCatalogName
                // mapping parameter among these same property actions.
                if (setNamedDomainObjectPropertyActions != null && setNamedDomainObjectPropertyActions.Count > 0)
                {
                    this.CheckExpectedNamedDomainProperties(setNamedDomainObjectPropertyActions, deviceController);
                    List<AddKinematicMachineAction> addKinematicMachineActions = ExtractAddKinematicMachineActions(this.orderedActionDescriptions);
                    this.CheckExpectedRoboterCatalog(deviceController.FirmwareVersion, setNamedDomainObjectPropertyActions, addKinematicMachineActions);
                }
                // Runs outside the using block because it needs only the cell's external files,
                // not the FDT stream.
                this.CheckGeneratedFiles();
            }
            finally
            {
                // The project is saved even when a check failed, so the container's current state
                // is written back in every case.
                this.fdtContainer.SaveProject();
                this.fdtContainer.CloseProject();
                if (openSolutionCommand.Solution != null)
                {
                    openSolutionCommand.Solution.Close();
                }
            }
        }

        /// <summary>
        /// Walks the tree depth first. For every node, it adds that node's direct children that are
        /// IDtmProxy, then recurses into all of its children, proxies or not, so proxies under
        /// intermediate nodes are found too. The starting nodes themselves are never added.
        /// Example: bus B has children D1 (a proxy) and F (not a proxy), and F has child D2; the
        /// result is [D1, D2].
        /// </summary>
        private static void GetChildren(IEnumerable<IProjectNode> parent, ref List<IProjectNode> deviceDtms)
        {
            foreach (var child in parent)
            {
                deviceDtms.AddRange(child.Children.OfType<IDtmProxy>().Cast<IProjectNode>());
                if (child.Children.Count > 0)
                {
                    GetChildren(child.Children.ToList(), ref deviceDtms);
                }
            }
        }

        /// <summary>
        /// Looks for an external file whose DisplayName is exactly "CabCtrl.xml", with a
        /// case-sensitive comparison. The success message is written only if LogHelper.ErrorCount
        /// has not changed since the snapshot taken before the check.
        /// </summary>
        internal static void CheckCabCtrl(IEnumerable<IExternalFile> externalFiles)
        {
            var cabCtrlFile = externalFiles.FirstOrDefault(externalFile => externalFile.DisplayName == "CabCtrl.xml");
            var errorCount = LogHelper.ErrorCount;
            if (cabCtrlFile == null)
            {
                throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.FilesNotFound, "CabCtrl.xml");
            }
            if (errorCount == LogHelper.ErrorCount)
            {
                LogHelper.WriteInfo("Successfully verified CabCtrl.xml checked successfully", 666);
            }
        }

        /// <summary>
        /// Counts the expected device names that have no project DTM of the same name; extra DTMs
        /// in the project are not reported. Example: actions [A, B, C] against project [A, C, X]
        /// give a count of 1, so DeviceDtmMissing("1", busName) is thrown.
        /// </summary>
        internal static void CheckIfBusContainsExpectedDevices(IEnumerable<AddEthercatDeviceDTMAction> singleBusDeviceDtmActions, IEnumerable<IProjectNode> singleBusDeviceDtmsinProject, string busName)
        {
            List<string> singleBusDeviceDtmActionNames = singleBusDeviceDtmActions.Select(da => da.Name).ToList();
            List<string> dtmNamesFromProject = singleBusDeviceDtmsinProject.Select(dp => dp.Name).ToList();

            int count = singleBusDeviceDtmActionNames.FindAll(c => dtmNamesFromProject.IndexOf(c) == -1).Count;
            if (count > 0)
            {
                throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.DeviceDtmMissing, count.ToString(CultureInfo.InvariantCulture), busName);
            }
            LogHelper.WriteInfo("Successfully verified {0} expected DeviceDtms from {1} are included in project.", 88, singleBusDeviceDtmActionNames.Count.ToString(CultureInfo.InvariantCulture), busName);
        }

        internal static void CheckIfProjectContainsExpectedComDtms(IList<AddEthercatComDTMAction> comDtmsInActions, IEnumerable<IProjectNode> comDtmsInProject)
        {
            // A com DTM counts as missing when no root node has its exact name. Example: three
            // actions with one unmatched throw ComDtmMissing("1", "3"). An empty action list
            // passes and logs 0.
            int notFoundCount = comDtmsInActions.Count(cia => comDtmsInProject.All(cip => cip.Name != cia.Name));
            if (notFoundCount > 0)
            {
                throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.ComDtmMissing, notFoundCount.ToString(CultureInfo.InvariantCulture), comDtmsInActions.Count.ToString(CultureInfo.InvariantCulture));
            }
            LogHelper.WriteInfo("Successfully verified {0} expected Ethercat-ComDtms included in project.", 88, comDtmsInActions.Count.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Same name check as the EtherCAT overload, for the non-EtherCAT com DTM actions.
        /// </summary>
        internal static void CheckIfProjectContainsExpectedComDtms(IList<AddComDTMAction> comDtmsInActions, IEnumerable<IProjectNode> comDtmsInProject)
        {
            int notFoundCount = comDtmsInActions.Count(cia => comDtmsInProject.All(cip => cip.Name != cia.Name));
            if (notFoundCount > 0)
            {
                throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.ComDtmMissing, notFoundCount.ToString(CultureInfo.InvariantCulture), comDtmsInActions.Count.ToString(CultureInfo.InvariantCulture));
            }
            LogHelper.WriteInfo("Successfully verified {0} expected additional ComDtms included in project.", 88, comDtmsInActions.Count.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Reads a uint DTM variable from the DTM's parameter document and compares it with
        /// expectedValue. The value is the "string" attribute of the variable's first StringData
        /// descendant; First throws if there is none.
        /// </summary>
        internal void CheckDtmVariable(IDtmProxy dtm, string variableName, uint expectedValue)
        {
            var parameterDocument = FdtProjectCreator.GetDtmParameterDocument(dtm, 200);
            var dtmVariables = new List<XElement>(parameterDocument.Descendants(FdtNameSpace + "DtmVariable"));

            var dtmVariable = FdtProjectCreator.GetDtmVariable(dtmVariables, variableName, typeof(uint));

            // Three different failures are all reported as MissingDtmVariable: no matching
            // variable, no "string" attribute, or text that does not parse as uint.
            if (dtmVariable == null)
            {
                LogHelper.WriteError("###  Missing DTM Variable for DTM: {0}, Variable {1}:", 23, dtm.Name, variableName);
                throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.MissingDtmVariable, dtm.Name, variableName);
            }

            string value = new List<XElement>(dtmVariable.Descendants(FdtNameSpace + "StringData")).First().Attribute("string")?.Value;
            if (value == null)
            {
                LogHelper.WriteError("###  Missing DTM Variable for DTM: {0}, Variable {1}:", 23, dtm.Name, variableName);
                throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.MissingDtmVariable, dtm.Name, variableName);
            }

            uint currentValue;
            // UInt32.TryParse accepts only plain decimal integers in range, so "16" parses, while
            // "0x10" and "-1" fall to the else branch.
            if (UInt32.TryParse(value, out currentValue))
            {
                if (currentValue != expectedValue)
                {
                    LogHelper.WriteError("###Unexpected DTM Variable for DTM: {0}, DTMParameter: {1}, expected: {2}, current: {3}", 24, new object[] { dtm.Name, variableName, currentValue, expectedValue });
                    throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.UnexpectedDtmVariable, dtm.Name, variableName, currentValue.ToString(CultureInfo.InvariantCulture), expectedValue.ToString(CultureInfo.InvariantCulture));
                }
            }
            else
            {
                LogHelper.WriteError("###  Missing DTM Variable for DTM: {0}, Variable {1}:", 23, dtm.Name, variableName);
                throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.MissingDtmVariable, dtm.Name, variableName);
            }
        }

        /// <summary>
        /// Counts the expected components that are absent and the present components whose field
        /// bus DTM is absent. Missing components are reported first, so the DTM count is thrown
        /// only when every component was found.
        /// </summary>
        internal void CheckExpectedControllerComponents(IList<AddControllerComponentAction> controllerComponentActions, IList<IControllerComponent> controllerComponents)
        {
            int notFoundCount = 0;
            int notAllDtmsFoundCount = 0;
            foreach (AddControllerComponentAction action in controllerComponentActions)
            {
                // A component matches either by its current name or by its original name.
                IControllerComponent addControllerComponentActionInProject = controllerComponents.FirstOrDefault(c => action.Name == c.Name || action.Name == c.GetOriginalName());

                if (addControllerComponentActionInProject != null)
                {
                    IFieldBusDescription fieldBusDescription = addControllerComponentActionInProject.FieldBusDescriptions.FirstOrDefault();

                    // A component with no field bus description passes without any DTM check.
                    // Otherwise the first IFieldBusNode customer must exist and must have a DTM
                    // proxy under its SystemTag.
                    if (fieldBusDescription != null)
                    {
                        IFieldBusNode fieldBusNode = fieldBusDescription.GetCustomers().OfType<IFieldBusNode>().FirstOrDefault();
                        if (fieldBusNode == null || this.fdtContainer.GetDtmProxyBySystemTag(fieldBusNode.SystemTag) == null)
                        {
                            notAllDtmsFoundCount++;
                        }
                    }
                }
                else
                {
                    notFoundCount++;
                }
            }
            if (notFoundCount > 0)
            {
                // Example: with three actions and one unmatched component,
                // ControllerComponentMissing("1", "3") is thrown.
                throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.ControllerComponentMissing, notFoundCount.ToString(CultureInfo.InvariantCulture), controllerComponentActions.Count.ToString(CultureInfo.InvariantCulture));
            }

            if (notAllDtmsFoundCount > 0)
            {
                throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.DeviceDtmMissing, notAllDtmsFoundCount.ToString(CultureInfo.InvariantCulture), controllerComponentActions.Count.ToString(CultureInfo.InvariantCulture));
            }
            LogHelper.WriteInfo("Successfully verified expected ControllerComponents included in project.", 88);
        }

        /// <summary>
        /// Only URIs whose authority is "controller", compared case-insensitively, can be checked;
        /// any other authority throws at once for that action. The actual value is read from the
        /// given device controller.
        /// </summary>
        internal void CheckExpectedNamedDomainProperties(IList<SetNamedDomainObjectPropertyAction> setNamedDomainObjectPropertyActions, IDeviceController deviceController)
        {
            foreach (SetNamedDomainObjectPropertyAction property in setNamedDomainObjectPropertyActions)
            {
                if (property.Uri.Authority.Equals("controller", StringComparison.InvariantCultureIgnoreCase))
                {
                    string propertyName;
                    string type;
                    PropertyAccess.ParseWovUri(property.Uri, out propertyName, out type);
                    object actualPropertyValue = PropertyAccess.GetProperty(deviceController, property.Uri);

                    bool valueNotEqual = false;
                    // When the URI carries a type, the expected value is converted to that type
                    // and compared with Equals, so the boxed types must match exactly: an int 5
                    // does not equal a long 5.
                    if (type != null)
                    {
                        if (!PropertyAccess.ConvertValueType(property.Value, type).Equals(actualPropertyValue))
                        {
                            valueNotEqual = true;
                        }
                    }
                    else if (!property.Value.ToString().Equals(actualPropertyValue as string))
                    {
                        valueNotEqual = true;
                    }

                    if (valueNotEqual)
                    {
                        throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.NamedDomainPropertyNotSetToExpectedValue, propertyName, property.Value.ToString());
                    }
                }
                else
                {
                    throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.NamedDomainPropertyNotSetForUnknownObject, property.Uri.ToString(), property.Value.ToString());
                }
            }

            LogHelper.WriteInfo("Successfully verified {0} expected object properties set in project.", 89, setNamedDomainObjectPropertyActions.Count);
        }

        /// <summary>
        /// The catalog check applies only for firmware 8.3 or later. new Version throws for text
        /// that is not in "major.minor[.build[.revision]]" form. Example: "8.3.0" is checked, while
        /// "8.2.10" only logs that it was not verified.
        /// </summary>
        internal void CheckExpectedRoboterCatalog(string firmwareVersion, IList<SetNamedDomainObjectPropertyAction> setNamedDomainObjectPropertyActions, List<AddKinematicMachineAction> addKinematicMachineActions)
        {
            bool newCatalog = false;
            if (new Version(firmwareVersion) >= new Version(8, 3))
            {
                newCatalog = true;
            }
            if (newCatalog)
            {
                foreach (SetNamedDomainObjectPropertyAction setNamedDomainObjectProtertyAction in setNamedDomainObjectPropertyActions)
                {
                    // Runs once for each property action whose mapping parameters contain
                    // RobotCatalogName. Each run checks the same catalog, that of the first
                    // kinematic machine action, and does nothing when there is no kinematic
                    // machine action.
                    if (setNamedDomainObjectProtertyAction.Mapping.Parameters != null && setNamedDomainObjectProtertyAction.Mapping.Parameters.ContainsKey("RobotCatalogName"))
                    {
                        AddKinematicMachineAction addKinematicMachineAction = addKinematicMachineActions.FirstOrDefault();
                        if (addKinematicMachineAction != null)
                        {
                            // The catalog name from the action is first mapped by
                            // ToAvailableKCatCatalog, and the mapped name is what the catalog
                            // service must contain.
                            string catalog = KinematicCatalog.ToAvailableKCatCatalog(addKinematicMachineAction.Catalog);
                            if (!this.atomsServices.GetService<ICatalogService>().ContainsCatalog(catalog))
                            {
                                throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.ExpectedCatalogNotInProject, catalog);
                            }
                            else
                            {
                                LogHelper.WriteInfo("Successfully verified the expected roboter catalog '{0}' in project.", 90, catalog);
                            }
                        }
                    }
                }
            }
            else
            {
                LogHelper.WriteInfo("Not verified the expected roboter catalog in kss version '{0}'.", 90, firmwareVersion);
            }
        }

        /// <summary>
        /// Only actions whose topology item is marked disconnectable are checked. Each one's DTM,
        /// found by the topology item's Guid as system tag, must have a "disconnectable" identity
        /// attribute of exactly "1"; the first failure throws.
        /// </summary>
        internal void CheckIfDevicesAreDisconnectable(IEnumerable<AddEthercatDeviceDTMAction> singleBusDeviceDtmsInActions)
        {
            List<AddEthercatDeviceDTMAction> singleBusDisconnectableDeviceDtmsInActions = singleBusDeviceDtmsInActions.Where(action => action.TopologieItem.IsDisconnectable).ToList();
            if (singleBusDisconnectableDeviceDtmsInActions.Count <= 0)
            {
                return;
            }

            var ethercatDeviceDtms = singleBusDisconnectableDeviceDtmsInActions.Select(dtmItem => this.fdtContainer.GetDtmProxyBySystemTag(dtmItem.TopologieItem.Guid.ToString())).ToList();

            foreach (IDtmProxy item in ethercatDeviceDtms)
            {
                XElement ecatData = this.GetIdentityElement(item);
                var disconnectableAttr = ecatData.Attribute("disconnectable");
                if (disconnectableAttr == null || disconnectableAttr.Value != "1")
                {
                    throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.NotAllExpectedDtmsAreDisconnectable, item.Name);
                }
                LogHelper.WriteInfo( "Successfully verified {0} is disconnectable.", 88, item.Name);
            }
        }

        /// <summary>
        /// Checks each device's recorded predecessor against its topology parent. Devices without a
        /// ParentId, and parents whose MappingId is empty or "KRC", are skipped. Every mismatch is
        /// logged before a single BusTopologyIncorrect is thrown, so one run reports all the bad
        /// devices.
        /// </summary>
        internal void CheckParentChildRelation(IEnumerable<AddEthercatDeviceDTMAction> singleBusDeviceDtmsInActions, string busToCheck)
        {
            bool valid = true;
            foreach (AddEthercatDeviceDTMAction dtmAction in singleBusDeviceDtmsInActions)
            {
                if (!string.IsNullOrEmpty(dtmAction.TopologieItem.ParentId))
                {
                    TopologieElement parent = dtmAction.TopologieItem.GetParent();
                    if (string.IsNullOrEmpty(parent.MappingId) || parent.MappingId == "KRC")
                    {
                        continue;
                    }
                    XElement ecatData= this.GetIdentityElement(dtmAction);

                    var previousPort = ecatData.Element(EcatNameSpace + "PreviousPort");
                    // A missing PreviousPort element, systemTag attribute or port attribute is not
                    // treated as an error; only values that are present and differ are.
                    if (previousPort != null)
                    {
                        XAttribute systemTagName = previousPort.Attribute(FdtNameSpace + "systemTag");
                        XAttribute portName = previousPort.Attribute("port");
                        if (systemTagName != null)
                        {
                            // The systemTag must equal the parent's Guid in its default string
                            // form, which is the same form GetIdentityElement uses to look DTMs
                            // up.
                            if (systemTagName.Value != parent.Guid.ToString())
                            {
                                LogHelper.WriteError("Could not verify {0} does not have correct parent element", 842, new object[] { dtmAction.Name });
                                valid = false;
                            }
                        }

                        if (portName != null && portName.Value != dtmAction.TopologieItem.ParentPort)
                        {
                            LogHelper.WriteError("Could not verify {0} does not have correct parent port", 842, new object[] { dtmAction.Name });
                            valid = false;
                        }

                    }
                }
            }
            if (!valid)
            {
                throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.BusTopologyIncorrect, busToCheck);
            }
            LogHelper.WriteInfo("Successfully verified parent child relation of {0}.", 88, busToCheck);
        }

        #region ExtractMethods

        internal List<AddKinematicMachineAction> ExtractAddKinematicMachineActions(IEnumerable<ActionDescription> actionDescriptions)
        {
            // Each Extract method materializes its result with ToList, so callers can enumerate it
            // repeatedly without filtering again.
            return actionDescriptions.OfType<AddKinematicMachineAction>().ToList();
        }

        /// <summary>
        /// This method extracts all AddComDTMActions that are no EthercatComDtms
        /// Those Dtms never have devices and can directly be found in the project.I.e. gateways etc.
        /// </summary>
        internal List<AddComDTMAction> ExtractComDtmActions(IEnumerable<ActionDescription> actionDescriptions)
        {
            // The Where removes the EtherCAT com DTM actions from this list, because StartAnalyse
            // already checks them at bus level.
            return actionDescriptions.OfType<AddComDTMAction>().Where(x => !(x is AddEthercatComDTMAction)).ToList();
        }

        internal List<AddControllerComponentAction> ExtractControllerComponentActions(IEnumerable<ActionDescription> actionDescriptions)
        {
            return actionDescriptions.OfType<AddControllerComponentAction>().ToList();
        }

        internal List<AddEthercatComDTMAction> ExtractECATComDtmActions(IEnumerable<ActionDescription> actionDescriptions)
        {
            return actionDescriptions.OfType<AddEthercatComDTMAction>().ToList();
        }

        internal IEnumerable<AddEthercatDeviceDTMAction> ExtractEthercatDtmActions(IEnumerable<ActionDescription> actionDescriptions)
        {
            return actionDescriptions.OfType<AddEthercatDeviceDTMAction>().ToList();
        }

        internal List<SetNamedDomainObjectPropertyAction> ExtractSetNamedDomainObjectPropertyActions(IEnumerable<ActionDescription> actionDescriptions)
        {
            return actionDescriptions.OfType<SetNamedDomainObjectPropertyAction>().ToList();
        }

        private static IEnumerable<AddEthercatDeviceDTMAction> ExtractDeviceDtmActionsFromSingleBus(IEnumerable<AddEthercatDeviceDTMAction> ethercatDtmActions, string busName)
        {
            // Selects a bus's devices by exact BusName match against the com DTM name.
            return ethercatDtmActions.Where(ecd => ecd.BusName == busName).ToList();
        }

        #endregion ExtractMethods

        /// <summary>
        /// Despite the parameter name, the bus names come from the actions, not from the project.
        /// For each bus, the checks run in a fixed order: devices present, disconnectable flags,
        /// parent and port topology, then bus addresses.
        /// </summary>
        private void CheckBusses(IEnumerable<string> comDtmNamesinProject, IEnumerable<AddEthercatDeviceDTMAction> ethercatDeviceDtmActions)
        {
            foreach (string busName in comDtmNamesinProject)
            {
                // The "as IList ?? ToList" pattern reuses an existing list and builds one only
                // when the sequence is not already a list, so the sequence is not enumerated
                // again.
                IEnumerable<AddEthercatDeviceDTMAction> singleBusDeviceDtmsInActions = ExtractDeviceDtmActionsFromSingleBus(ethercatDeviceDtmActions as IList<AddEthercatDeviceDTMAction> ?? ethercatDeviceDtmActions.ToList(), busName);
                IEnumerable<IProjectNode> singleBusDeviceDtmsinProject = this.ExtractDeviceDtmsFormSingleBus(busName);

                IEnumerable<AddEthercatDeviceDTMAction> singleBusDeviceDtmsInActionsList = singleBusDeviceDtmsInActions as IList<AddEthercatDeviceDTMAction> ?? singleBusDeviceDtmsInActions.ToList();
                CheckIfBusContainsExpectedDevices(singleBusDeviceDtmsInActionsList, singleBusDeviceDtmsinProject, busName);
                this.CheckIfDevicesAreDisconnectable(singleBusDeviceDtmsInActionsList);

                this.CheckParentChildRelation(singleBusDeviceDtmsInActionsList, busName);
                CheckForBusAddress(singleBusDeviceDtmsInActionsList, busName);
            }
        }

        /// <summary>
        /// Both NumberOfSafeInputs and NumberOfSafeOutputs must equal the one NumberOfSafeIoS value
        /// of the action.
        /// </summary>
        private void CheckExpectedFsoeParameters(SetFsoeSafetyParametersAction actionDescription)
        {
            uint numberOfIOs = actionDescription.NumberOfSafeIoS;
            IDtmProxy safetyDTM = this.fdtContainer.GetDtmProxyBySystemTag(actionDescription.FdtSystemTag.ToString());

            // A DTM that cannot be initialized is reported as MissingDtmVariable, with its name
            // and DtmState, before any variable is read.
            if (!this.fdtContainer.EnsureIsInitialized(safetyDTM))
            {
                var info = string.Format("{0}, invalid DTMState {1}", safetyDTM.Name, safetyDTM.DtmState);
                LogHelper.WriteError("###  Missing DTM Variable for DTM: {0}, Variable {1}:", 22, info);
                throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.MissingDtmVariable, info);
            }

            this.CheckDtmVariable(safetyDTM, "NumberOfSafeInputs", numberOfIOs);
            this.CheckDtmVariable(safetyDTM, "NumberOfSafeOutputs", numberOfIOs);

            LogHelper.WriteInfo("Successfully verified expected Parameters for '{0}'", 13, actionDescription.Name);
        }

        /// <summary>
        /// Every device on the bus needs a busAddress identity attribute that is present,
        /// non-empty, not "0", and unique on that bus. Uniqueness is plain string equality, so "01"
        /// and "1" count as different. Example: addresses 1001, 1002, 1001 throw
        /// DeviceBusAddressNotUniqe at the third device.
        /// </summary>
        private void CheckForBusAddress(IEnumerable<AddEthercatDeviceDTMAction> singleBusDeviceDtmsInActions, string busToCheck)
        {
            var addresses = new List<string>();
            foreach (AddEthercatDeviceDTMAction dtmAction in singleBusDeviceDtmsInActions)
            {
                XElement ecatData = this.GetIdentityElement(dtmAction);
                XAttribute busAddressAttribute = ecatData.Attribute(FdtNameSpace + "busAddress");
                if (busAddressAttribute == null || string.IsNullOrEmpty(busAddressAttribute.Value) || busAddressAttribute.Value == "0")
                {
                    throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.DeviceWithoutBusAddress, dtmAction.Name, dtmAction.BusName);
                }
                if (addresses.Any(ba => ba.Equals(busAddressAttribute.Value)))
                {
                    throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.DeviceBusAddressNotUniqe, busAddressAttribute.ToString(), dtmAction.Name, dtmAction.BusName);
                }
                addresses.Add(busAddressAttribute.Value);
            }
            LogHelper.WriteInfo("Successfully verified {0} devices in {1} does have a valid and unique bus address.", 150, addresses.Count, busToCheck);
        }

        private void CheckGeneratedFiles()
        {
            IDomainObjectList<IExternalFile> externalFiles = this.theCell.DeviceControllers[0].ExternalFiles;

            // CabCtrl.xml is required only when code generation is not suppressed.
            if (!this.environment.SuppressCodeGeneration)
            {
                CheckCabCtrl(externalFiles);
            }
        }

        /// <summary>
        /// Each expected file name is matched against the Manifest.ActionParameter of the
        /// controller's external files. Every missing name is logged, then one FilesNotFound is
        /// thrown with the count. Example: two missing files give the argument "2files".
        /// </summary>
        private void CheckIfExternalFileExistsInProject(IEnumerable<string> allExternallyAddedFiles)
        {
            IDomainObjectList<IExternalFile> externalFiles = this.theCell.DeviceControllers[0].ExternalFiles;
            List<string> externalFilesinProject = externalFiles.Select(externalFile => externalFile.Manifest.ActionParameter).ToList();
            int count = 0;
            foreach (string file in allExternallyAddedFiles.Where(file => !externalFilesinProject.Exists(af => af == file)))
            {
                LogHelper.WriteError("Could not find expected file {0} in project", 8452, new object[] { file });
                count++;
            }

            if (count > 0)
            {
                throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.FilesNotFound, count + "files");
            }
            LogHelper.WriteInfo("Successfully verified all expected external files are included in project.", 88);
        }

        /// <summary>
        /// Finds the bus's root nodes by name. More than one throws BusNotUnique. None yields an
        /// empty list, which makes the device check fail whenever devices are expected on that bus.
        /// </summary>
        private IEnumerable<IProjectNode> ExtractDeviceDtmsFormSingleBus(string busToCheck)
        {
            List<IProjectNode> rootNodes = this.fdtContainer.Project.Children
                .Where(cbd => cbd.Name == busToCheck)
                .ToList();
            var deviceDtms = new List<IProjectNode>();
            if (rootNodes.Count > 1)
            {
                throw MessageHelper.CreateException(ExceptionSource.UserError, ProjectVerifyErrorCode.BusNotUnique, busToCheck.ToString(CultureInfo.InvariantCulture), rootNodes.Count.ToString(CultureInfo.InvariantCulture));
            }
            GetChildren(rootNodes, ref deviceDtms);
            return deviceDtms;
        }

        /// <summary>
        /// Collects the keys of every AddExternalFileAction's FileNames dictionary; duplicates
        /// across actions are kept.
        /// </summary>
        private IEnumerable<string> ExtractExternallyAddedFilesFromActions()
        {
            var addExternalActions = new List<AddExternalFileAction>();
            var allExternallyAddedFiles = new List<string>();
            addExternalActions.AddRange(this.orderedActionDescriptions.OfType<AddExternalFileAction>());

            foreach (AddExternalFileAction action in addExternalActions)
            {
                allExternallyAddedFiles.AddRange(action.FileNames.Keys);
            }

            return allExternallyAddedFiles;
        }

        /// <summary>
        /// Resolves the device's DTM through its topology item's Guid, used as the FDT system tag,
        /// and reads the identity element from it.
        /// </summary>
        private XElement GetIdentityElement(AddEthercatDeviceDTMAction singleAction)
        {
            IDtmProxy dtmProxy = this.fdtContainer.GetDtmProxyBySystemTag(singleAction.TopologieItem.Guid.ToString());

            return GetIdentityElement(dtmProxy);
        }

        /// <summary>
        /// Initializes a clone of the proxy, parses its parameter string as XML, and extracts the
        /// EtherCAT identity element by the proxy's name. It returns null when Clone does not yield
        /// an IDtmProxy.
        /// </summary>
        private XElement GetIdentityElement(IDtmProxy dtmProxy)
        {
            var clonedDtmProxy = dtmProxy.Clone() as IDtmProxy;

            this.fdtContainer.EnsureIsInitialized(clonedDtmProxy);
            if (clonedDtmProxy != null)
            {
                return FdtProjectCreator.GetEtherCATDeviceIdentityElement(XDocument.Parse(clonedDtmProxy.GetParametersAsString()), clonedDtmProxy.Name);
            }
            return null;
        }

        /// <summary>
        /// Each "as" cast leaves its field null when the provider returns nothing or an object of
        /// another type.
        /// </summary>
        private void GetServices()
        {
            this.atomsServices = this.serviceProvider.GetService(typeof(IAtomsServices)) as IAtomsServices;
            this.fdtContainer = this.serviceProvider.GetService(typeof(ISyritiaFdtContainer)) as ISyritiaFdtContainer;
            this.commandProvider = this.serviceProvider.GetService(typeof(AtomsServices.Interfaces.ICommandProvider)) as AtomsServices.Interfaces.ICommandProvider;
        }
    }
}
