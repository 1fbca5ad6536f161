/*
 * Provides the enable/disable checks and handlers for the runtime tools component's commands,
 * together with the framework lifecycle handler that sets up dependency injection. Most state
 * checks read the current UI selection through GetSelectedDomainObjects(UiFramework) or the
 * "BelneVel.ActiveDeviceController" context and return Enabled or Disabled, and the matching
 * handlers act on that same selection or controller. Model changes go through OsTrans transactions
 * that are closed with EndUpdate. The fieldbus handlers add and remove external files through
 * their archive files in the ObjectStore. ComponentFrameworkStartupCompleted builds the IoC
 * container once the framework has started, and the DTM rescan runs on its own thread, waiting on
 * FdtContainer catalog events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.CellServices;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.DependencyInjection.Strategies;
using BelneVel.CoreUtil.Logging;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.RuntimeTools.Common;
using BelneVel.RuntimeTools.Configuration;
using BelneVel.RuntimeTools.Interfaces;
using BelneVel.SignalConnection.Common;

namespace BelneVel.RuntimeTools
{
    public partial class RuntimeToolsComponent : SyritiaComponent, IImportExportFactory, ISmartPadService, System.IServiceProvider
    {
        /// <summary>
        /// Enabled only while a solution is open in the ObjectStore; the selection plays no part.
        /// </summary>
        private CommandStates CanPerformBackToModel()
        {
            if (ObjectStore.Solution.IsOpen)
            {
                return CommandStates.Enabled;
            }
            return CommandStates.Disabled;
        }


        /// <summary>
        /// Enabled only when exactly one object is selected and it is an INamedDomainObject or an
        /// IPropertiesNode; zero or several selected objects disable the command even if every one
        /// of them qualifies.
        /// </summary>
        private CommandStates CanPropertiesNodeEditor(object context, object[] parameters)
        {
            var selectedObjects = GetSelectedDomainObjects(UiFramework);
            if (selectedObjects.Count != 1) return CommandStates.Disabled;
            if (!(selectedObjects[0] is INamedDomainObject) && !(selectedObjects[0] is IPropertiesNode)) return CommandStates.Disabled;
            return CommandStates.Enabled;
        }

        /// <summary>
        /// Requires a selection of exactly one object, and that object must be an
        /// IKinematicMachine; a machine selected together with anything else disables the command.
        /// </summary>
        private CommandStates CanPerformActionOnKinematicMachine(object context, object[] parameters)
        {
            var selectedObjects = GetSelectedDomainObjects(UiFramework);
            if (selectedObjects.Count != 1 || !(selectedObjects[0] is IKinematicMachine)) return CommandStates.Disabled;
            return CommandStates.Enabled;
        }

        /// <returns>One of the values of the Syritia.Components.CommandStates enumeration.
        /// </returns>
        private CommandStates CanUnload()
        {
            IList<IDomainObject> selectedObjects = GetSelectedDomainObjects(UiFramework);
            if (selectedObjects.Count != 1)
            {
                return CommandStates.Disabled;
            }
            else
            {
                // A single selected object that is not a device controller gives null from the
                // as-cast, which disables the command.
                IDeviceController deviceController = selectedObjects.First() as IDeviceController;
                if (deviceController == null)
                    return CommandStates.Disabled;
                // Enabled only for an up-to-date controller, the opposite of CanRestore, so for
                // one selected controller the two commands are never enabled at the same time.
                if (!deviceController.IsOutOfDate)
                {
                    return CommandStates.Enabled;
                }
                return CommandStates.Disabled;
            }
        }

        /// <summary>
        /// Enabled only when the catalog service can be resolved from this component and it holds a
        /// catalog named "LandaliaRobots400V"; the selection plays no part.
        /// </summary>
        private CommandStates CanTraceMotorExpressions()
        {
            BelneVel.AtomsServices.Interfaces.ICatalogService catalogService = this.GetService(typeof(BelneVel.AtomsServices.Interfaces.ICatalogService)) as BelneVel.AtomsServices.Interfaces.ICatalogService;

            if (catalogService == null)
            {
                return CommandStates.Disabled;
            }

            if (!catalogService.ContainsCatalog("LandaliaRobots400V"))
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        /// <returns>One of the values of the Syritia.Components.CommandStates enumeration.
        /// </returns>
        private CommandStates CanShowOwner()
        {
            // Any selected TCP reference or frame reference is enough, so a mixed selection that
            // also contains other kinds of objects still enables the command.
            if ((GetSelectedDomainObjects(UiFramework).OfType<ITcpReference>().Any()))
            {
                return CommandStates.Enabled;
            }
            if ((GetSelectedDomainObjects(UiFramework).OfType<IFrameReference>().Any()))
            {
                return CommandStates.Enabled;
            }
            return CommandStates.Disabled;
        }

        /// <returns>One of the values of the Syritia.Components.CommandStates enumeration.
        /// </returns>
        private CommandStates CanRestore()
        {
            // Example: one selected offline controller that is out of date gives Enabled; the same
            // controller when up to date, or an out-of-date IOnlineDeviceController, gives
            // Disabled.
            IList<IDomainObject> selectedObjects = GetSelectedDomainObjects(UiFramework);
            if (selectedObjects.Count != 1)
            {
                return CommandStates.Disabled;
            }
            else
            {
                IDeviceController deviceController = selectedObjects.First() as IDeviceController;
                if (deviceController == null)
                    return CommandStates.Disabled;
                if (deviceController.IsOutOfDate)
                {
                    // Online controllers are excluded even when out of date, so such a controller
                    // has neither Restore nor Unload enabled.
                    if (deviceController is IOnlineDeviceController)
                        return CommandStates.Disabled;
                    return CommandStates.Enabled;
                }
                return CommandStates.Disabled;
            }
        }

        #region Additional event handlers
        /// <summary>Is called when the ComponentFramework is started.
        /// </summary>
        /// <param name="sender">The event source.
        /// </param>
        /// <param name="e">The arguments of the event.
        /// </param>
        private void ComponentFrameworkStartupCompleted(object 
            sender, EventArgs e)
        {
            // The container is created with the component framework, and its attribute-based
            // property selection strategy is set through the initializer, so the options are in
            // place before RegisterDependencies adds any registrations.
            IoCContainer = new Container(base.ComponentFramework)
            {
                Options = new ContainerOptions()
                {
                    PropertySelectionStrategy = new AttributePropertySelectionStrategy(true)
                }
            };

            // Register all dependencies used for the dependency injection.
            RegisterDependencies(this.IoCContainer);
        }

        /// <summary>
        /// This method is called after the termination of the ComponentFramework has been
        /// completed.
        /// </summary>
        /// <param name="sender">The event source.
        /// </param>
        /// <param name="e">The arguments of the event.</param>
        private void ComponentFrameworkTerminated(Object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This method is called when the ComponentFramework was requested to terminates its
        /// operation.
        /// </summary>
        /// <param name="sender">The event source.
        /// </param>
        /// <param name="e">The arguments of the event.</param>
        private void ComponentFrameworkTerminating(Object sender,
                                                   System.ComponentModel.CancelEventArgs e)
        {
        }

        #endregion

        #region Command Event handler functions

        #region Command edit axis restrictions
        /// <summary>
        /// Convert physical object to tool.
        /// </summary>
        private void ConvertToTool()
        {
            // The compatibility changes for all selected physical objects run in one named
            // transaction, and EndUpdate is reached only after every object has been processed.
            using (OsTrans osTrans = new OsTrans(ObjectStore, "SettingCompatibilities"))
            {
                foreach (IPhysicalObject physicalObject in GetSelectedDomainObjects(UiFramework).OfType<IPhysicalObject>())
                {
                    SetCompatibilityMode(physicalObject, "Tool");
                }
                osTrans.EndUpdate();
            }
        }
        #endregion
        #region Command escalation test
        /// <summary>
        /// The crash command simulates a crash situation.
        /// </summary>
        void Crash()
        {
            // Asks for confirmation first; answering No returns without any effect.
            if (MessageBox.Show(CommonResourceService.GetString("RuntimeTools.CrashWorkVisualQuestion"), CommonResourceService.GetString("RuntimeTools.Crash"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;

            // On Yes the exception is thrown on purpose and is not caught here, so it propagates
            // to whatever invoked the command.
            throw new InvalidOperationException("This was a forced crash");
        }

        /// <summary>
        /// This command checks the md5 of the selected external file and shows whether the file was modified.
        /// Use for tests only.
        /// </summary>
        /// <param name="context">The command context.</param>
        /// <param name="parameters">command parameters</param>
        private void CheckMd5(object context, object[] parameters)
        {
            try
            {
                // The cast fails if the single selected object is not an IExternalFile; the catch
                // below then shows the exception instead of the result.
                IExternalFile exm = (IExternalFile)UiFramework.GetSingleSelectedObject();

                // The shown value is the negation of CheckMD5Hash, so "File Modified = False"
                // means the hash check succeeded; the caption is the file's manifest action
                // parameter.
                MessageBox.Show(string.Format("File Modified = {0}",
                    !ExternalFilesUtilities.CheckMD5Hash(exm)), exm.Manifest.ActionParameter, MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                // The exception message is shown as the text and the stack trace as the caption,
                // the same pattern the fieldbus commands below use.
                MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Regenerates the fieldbus configuration files of the active device controller. It builds
        /// the configurations and removes the controller's external files whose names appear in the
        /// configured fieldbus file list. It then adds one external file per build result and
        /// writes that result's content into the file's archive.
        /// </summary>
        private void CompileFdt(object context, object[] parameters)
        {
            try
            {
                // The build runs before the controller is checked, so it also happens when no
                // controller is active; the method then returns without using the result.
                var configuration = XmlGenerationService.Build();
                
                // If the configuration entry is missing or is not a FieldbusConfigurationFile
                // array, conffiles is null and the removal step below removes nothing.
                var conffiles =
                    this.ConfigurationService.ReadConfiguration("BelneVel.RuntimeTools.FieldbusConfigurationFiles") as
                    FieldbusConfigurationFile[];
                    
                IDeviceController deviceController = this.UiFramework.GetContext("BelneVel.ActiveDeviceController").Value as IDeviceController;

                if (deviceController == null)
                {
                    return;
                }

                // A file matches when its manifest ActionParameter equals a configured file name
                // ignoring case, for example a configured "a.xml" matches an ActionParameter
                // "A.XML". Matching files are removed even if the new build does not produce them
                // again.
                foreach (var externalFile in deviceController.ExternalFiles.Where(externalFile => (conffiles != null) && conffiles.Any(fieldbusConfigurationFile => externalFile.Manifest.ActionParameter.Equals(fieldbusConfigurationFile.Name, StringComparison.InvariantCultureIgnoreCase))).Select(externalFile => ExternalFilesUtilities.GetArchiveFile(externalFile, ObjectStore)))
                {
                    externalFile.Remove();
                }

                // Without a command provider the loop still runs over the build results but adds
                // nothing, so the old files stay removed.
                ICommandProvider commandProvider = this.GetService(typeof(ICommandProvider)) as ICommandProvider;

                foreach (IConfigurationBuildResult result in configuration)
                {

                    if (commandProvider != null)
                    {

                        // A fresh command is taken for each build result, so each result gets its
                        // own parent, name, source and manifest.
                        IAddExternalFileCommand command = commandProvider.GetCommand<IAddExternalFileCommand>();

                        command.Parent = deviceController;
                        // The display name is only the file-name part of the action parameter,
                        // while the full action parameter becomes the archive folder path; an
                        // ActionParameter of "Config/A.xml" gives the display name "A.xml".
                        command.DisplayName = Path.GetFileName(result.DeploymentDescription.ActionParameter);
                        command.SourcePath = result.TargetPath;
                        command.OverwriteExisting = true;
                        command.Manifest = result.DeploymentDescription;
                        command.ArchiveFolderPath = result.DeploymentDescription.ActionParameter;
                        command.Execute();

                        // After Execute, the created file's archive file is opened for writing,
                        // and the generated bytes from result.Content are written into it.
                        using (Stream stream = ExternalFilesUtilities.GetArchiveFile(command.CreatedFile, this.ObjectStore).OpenWrite())
                        {

                            stream.Write(result.Content, 0, result.Content.Length);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Enabled only when the UI context holds an active device controller. Unlike
        /// CleanControllerCommandState it has no fallback to the selected object, matching
        /// CompileFdt, which uses only the active controller.
        /// </summary>
        private CommandStates CompileFdtCommandState(object context, object[] parameters)
        {
            if (this.UiFramework.GetContext("BelneVel.ActiveDeviceController").Value as IDeviceController != null)
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }
        /// <summary>
        /// Removes every external file that was added by rule, first those attached to the cell
        /// itself and then those of each device controller in the cell; files added in other ways
        /// stay.
        /// </summary>
        private void CleanProject(Object context, Object[] parameters)
        {
            try
            {
                foreach (
                    var externalFileArchiveFile in
                        (this.AtomsServices.TheCell.ExternalFiles.Where(
                            externalFile =>
                            externalFile.Manifest.AdditionType == ExternalFileAdditionType.ByRule)).Select(
                                externalFile =>
                                ExternalFilesUtilities.GetArchiveFile(externalFile, ObjectStore)))
                {
                    externalFileArchiveFile.Remove();
                }
                // The query flattens the rule-added files of all controllers into one sequence,
                // and their archive files are removed one after another.
                foreach (
                    var externalFileArchiveFile in
                        (from controller in this.AtomsServices.TheCell.DeviceControllers
                         from
                             externalFile in
                             controller.ExternalFiles.Where(
                                 externalFile =>
                                 externalFile.Manifest.AdditionType == ExternalFileAdditionType.ByRule)
                         select ExternalFilesUtilities.GetArchiveFile(externalFile, ObjectStore)))
                {
                    externalFileArchiveFile.Remove();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// AtomsServices is checked first so that reading TheCell cannot fail on a null service;
        /// the command is enabled only when a cell exists.
        /// </summary>
        private CommandStates CleanProjectCommandState(object context, object[] parameters)
        {
            if (this.AtomsServices == null)
            {
                return CommandStates.Disabled;
            }

            if (this.AtomsServices.TheCell != null)
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }

        /// <summary>
        /// Performs the same rule-based removal as CleanProject but for a single controller. That
        /// controller is the active device controller or, when none is active, the single selected
        /// object if it is a controller.
        /// </summary>
        private void CleanController(object context, object[] parameters)
        {
            try
            {
                IDeviceController deviceController = this.UiFramework.GetContext("BelneVel.ActiveDeviceController").Value as IDeviceController;

                if (deviceController == null)
                {
                    // This fallback mirrors CleanControllerCommandState, so each case that enables
                    // the command is one this handler also acts on.
                    deviceController = this.UiFramework.GetSingleSelectedObject() as IDeviceController;
                }

                if (deviceController == null)
                {
                    return;
                }

                // Only files whose manifest AdditionType is ByRule are removed, each through its
                // archive file looked up in the ObjectStore.
                foreach (
                    var externalFileArchiveFile in
                        deviceController.ExternalFiles.Where(
                            externalFile =>
                            externalFile.Manifest.AdditionType == ExternalFileAdditionType.ByRule)
                            .Select(
                                externalFile =>
                                ExternalFilesUtilities.GetArchiveFile(externalFile, ObjectStore)))
                {
                    externalFileArchiveFile.Remove();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Enabled when an active device controller is set in the UI context or, failing that, when
        /// the single selected object is a device controller.
        /// </summary>
        private CommandStates CleanControllerCommandState(Object context, Object[] parameters)
        {
            IDeviceController activeDeviceController = this.UiFramework.GetContext("BelneVel.ActiveDeviceController").Value as IDeviceController;
            if (activeDeviceController != null)
            {
                return CommandStates.Enabled;
            }

            IDeviceController controller = this.UiFramework.GetSingleSelectedObject() as IDeviceController;
            if (controller != null)
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }

        #endregion

        #endregion

        /// <summary>
        /// Adds two option descriptions, "GlueTech" and "OtherTech", to the first device controller
        /// of the cell, each in its own transaction on that controller; if the cell has no
        /// controllers, nothing happens.
        /// </summary>
        private void CreateGlueTech()
        {
            // Only the first controller is used, so in a cell with several controllers the others
            // receive no options.
            var controller = this.AtomsServices.TheCell.DeviceControllers.FirstOrDefault();
            if (controller == null)
            {
                return;
            }

            using (OsTrans osTrans = new OsTrans(controller))
            {
                IOptionDescription newGlueTech =
                            (IOptionDescription)ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IOptionDescription));
                newGlueTech.SetDefaultName("GlueTech");
                newGlueTech.Identifier = "GlueTech";
                newGlueTech.MinVersion = new Version(1, 0);
                newGlueTech.MaxNrOfUssages = 3;

                newGlueTech.PropertiesRoot.SetValue("Robot/Mada/Krc/RedAccCpc", 666.66);
                // Values are written under PropertiesRoot by slash-separated paths. The AccMa node
                // returned by CreateNode is marked as a struct of the given type, and each child
                // value is tagged as a struct member under its own name.
                var accma = newGlueTech.PropertiesRoot.CreateNode("Robot/Mada/Krc/AccMa");
                accma.SetMetaDataValue("IsStruct", true);
                accma.SetMetaDataValue("Type", "BelneVel.MadaConfiguration.KrcTypes.CP");
                accma.SetValue("Cp", 777.777).SetMetaDataValue("IsStructMember", "Cp");
                accma.SetValue("Ori1", 666.666).SetMetaDataValue("IsStructMember", "Ori1");
                accma.SetValue("Ori2", 555.555).SetMetaDataValue("IsStructMember", "Ori2");

                controller.Options.Add(newGlueTech);
                osTrans.EndUpdate();
            }

            // The second option is written in a separate transaction, so the first one has already
            // been ended when this one starts.
            using (OsTrans osTrans = new OsTrans(controller))
            {
                IOptionDescription newOtherTech =
                            (IOptionDescription)ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IOptionDescription));
                newOtherTech.SetDefaultName("OtherTech");
                newOtherTech.Identifier = "OtherTech";
                newOtherTech.MinVersion = new Version(2, 0);
                newOtherTech.MaxNrOfUssages = 3;

                newOtherTech.PropertiesRoot.SetValue("Robot/Mada/Krc/RedAccCpc", 123.123);
                var accma = newOtherTech.PropertiesRoot.CreateNode("Robot/Mada/Krc/AccMa");
                accma.SetMetaDataValue("IsStruct", true);
                accma.SetMetaDataValue("Type", "BelneVel.MadaConfiguration.KrcTypes.CP");
                accma.SetValue("Cp", 234.234).SetMetaDataValue("IsStructMember", "Cp");
                // Unlike GlueTech, the AccMa struct of OtherTech gets only the Cp and Ori1
                // members, and its minimum version is 2.0 instead of 1.0.
                accma.SetValue("Ori1", 345.345).SetMetaDataValue("IsStructMember", "Ori1");

                controller.Options.Add(newOtherTech);
                osTrans.EndUpdate();
            }
        }

        #region last Commands
        /// <summary>
        /// Writes one CSV line per kinematic machine in every catalog of the open solution, in the
        /// form "catalog key","machine display name"; for a catalog A with machines M1 and M2 the
        /// file holds "A","M1" and "A","M2".
        /// </summary>
        private void CatalogsToText(object context, object[] parameters)
        {
            BelneVel.AtomsServices.Interfaces.ICatalogService catalogService = this.GetService<BelneVel.AtomsServices.Interfaces.ICatalogService>();
            IDictionary<string, ICatalog> catalogs = ObjectStore.Solution.Catalogs;
            StringBuilder builder = new StringBuilder();

            foreach (KeyValuePair<string, ICatalog> catalog in catalogs)
            {
                // A catalog without kinematic machines adds no lines, and with no catalogs at all
                // an empty file is written.
                foreach (IKinematicMachine machine in catalogService.GetElements<IKinematicMachine>(catalog.Key))
                {
                    builder.AppendLine(string.Format("\"{0}\",\"{1}\"", catalog.Key, machine.DisplayName));
                }
            }

            // The file is always SerializedCatalogs.csv in the catalog service's catalogs folder;
            // an existing file there is deleted before the new text is written.
            string filePath = Path.Combine(catalogService.GetCatalogsPath(), "SerializedCatalogs.csv");
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            File.WriteAllText(filePath, builder.ToString());
        }

        /// <summary>
        /// For each selected kinematic machine, makes the first frame reference of the first
        /// geometric state of its last kinematic node accept the "Tool" compatible type, all within
        /// one transaction.
        /// </summary>
        private void ConvertToToolhost()
        {
            using (OsTrans osTrans = new OsTrans(ObjectStore, "ConvertingToToolhost"))
            {
                foreach (IKinematicMachine node in GetSelectedDomainObjects(UiFramework).OfType<IKinematicMachine>())
                {
                    // Machines without kinematic nodes are skipped.
                    IKinematicNode lastKinNode = node.KinematicNodes.LastOrDefault();
                    if (lastKinNode != null)
                    {
                        // The code expects the last node to have at least one geometric state, and
                        // that state at least one frame reference; only an existing entry whose
                        // identifier is "Tool" is looked at.
                        var compInfo =
                            lastKinNode.GeometricStates[0].FrameReferences[0].CompatibleTypes.FirstOrDefault(
                                ct => ct.Identifier == "Tool");
                        if (compInfo != null)
                        {
                            // already exists a configuration an it is maybe false, we repair it
                            if (compInfo.ConnectAutomatically == false)
                            {
                                // An existing entry is only switched on here; one that already
                                // connects automatically is left unchanged and reported as a
                                // warning instead.
                                OutputWindow.Info("Set ConnectAutomatically to true ");
                                compInfo.ConnectAutomatically = true;
                            }
                            else
                            {
                                OutputWindow.Warning("Nothing done. Was allready a tool host");
                            }
                            // no need to edit anymore
                        }
                        else
                        {
                            // perform operation
                            lastKinNode.GeometricStates[0].FrameReferences[0].CompatibleTypes.AddNew().Identifier = "Tool";
                            // Each converted machine gets its own message, naming it by its
                            // display name.
                            OutputWindow.Info("Last node of {0} has now a frame reference with compatible type {1}", node.DisplayName, "Tool");
                        }
                    }
                }
                osTrans.EndUpdate();
            }
        }

        /// <summary>
        /// Reads the DTM info list from the FDT container through the IFdtTopology interface,
        /// formats it as XML text and puts it on the clipboard; if FdtContainer does not implement
        /// that interface, the cast throws.
        /// </summary>
        private void CopyDtmInfoListToClipboard()
        {
            System.Windows.Clipboard.SetText(Helpers.FormatXMLString(((Jigfdt.Fdt100.IFdtTopology)this.FdtContainer).GetDtmInfoList()));
        }

        private void RescanDtmCatalogRepeatedly()
        {
            // The ProgIds of the DTMs to remove from and add back to the catalog, processed in
            // this order.
            string[] progIds = new string[]
                       {
                           "GenericDeviceNetDTM.DTMCore.1",
                           "Landalia_GsdDtm.GsdConfigDTM.1",
                           "LandaliaEIPMasterDTM.DTMCore.1",
                           "LandaliaGenericEDSDTM.DTMCore.1",
                           "BelneVel.Dtms.Devicenet.EtherCatDevicenetMasterGatewayDtm",
                           "BelneVel.Dtms.Devicenet.EtherCatDevicenetSlaveGatewayDtm",
                           "BelneVel.Dtms.EtherCat.EtherCatCommunicationDtm",
                           "BelneVel.Dtms.EtherCat.GenericEtherCatDeviceDtm",
                           "BelneVel.Dtms.Interbus.GenericInterbusDeviceDtm",
                           "BelneVel.Dtms.Interbus.InterbusCommunicationDtm",
                           "BelneVel.Dtms.Profibus.EtherCatProfibusMasterGatewayDtm",
                           "BelneVel.Dtms.Profibus.EtherCatProfibusSlaveGatewayDtm",
                           "BelneVel.Dtms.ProfibusCP5614.ProfibusCommunicationDtm",
                           "BelneVel.Dtms.ProfibusCP5614.StaticProfibusDeviceDtm",
                           "BelneVel.Dtms.Profinet.GenericProfinetDeviceDtm",
                           "BelneVel.Dtms.Profinet.ProfinetCommunicationDtm"
                       };


            // The work runs on a new thread so that the waits for catalog updates do not block the
            // calling thread.
            Thread th = new Thread(
                    new ThreadStart(() =>
                    {
                        // The break at the end of the body leaves the loop after one pass over all
                        // ProgIds.
                        while (true)
                        {

                            // remove dtm from catalog
                            foreach (var progId in progIds)
                            {
                                if (!String.IsNullOrEmpty(progId))
                                {

                                    var userDefined = new List<string>();
                                    // The keys are copied to an array first because entries are
                                    // removed from the table inside this loop, which would
                                    // otherwise disturb the enumeration.
                                    foreach (var hashKey in this.FdtContainer.DtmCatalog.DtmHashKeyToDtmProxyTable.Keys.ToArray())
                                    {

                                        var dtm = this.FdtContainer.DtmCatalog.DtmHashKeyToDtmProxyTable[hashKey];
                                        if (progId.Equals(dtm.ProgId, StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            // The hash keys of matching entries whose
                                            // IsUserCatalogObject is false are remembered, so this
                                            // flag can be restored after the DTM is added again.
                                            if (!dtm.IsUserCatalogObject)
                                            {
                                                userDefined.Add(hashKey);
                                            }

                                            // Every entry with a matching ProgId is removed,
                                            // whatever its flag.
                                            this.FdtContainer.DtmCatalog.DtmHashKeyToDtmProxyTable.Remove(hashKey);
                                        }
                                    }

                                    string id = progId;
                                    // DtmTypes is also copied with ToArray before matching types
                                    // are removed from it, for the same reason as the key snapshot
                                    // above; ProgIds are compared ignoring case.
                                    foreach (var dtm in this.FdtContainer.DtmCatalog.DtmTypes.ToArray().Where(dtm => id.Equals(dtm.ProgId, StringComparison.InvariantCultureIgnoreCase)))
                                    {
                                        this.FdtContainer.DtmCatalog.DtmTypes.Remove(dtm);
                                    }

                                    var catalogScanComplete = new AutoResetEvent(false);
                                    // A fresh event is created for each ProgId, and the handler is
                                    // attached before AddDtmToCatalog, so a CatalogUpdated raised
                                    // during that call still releases the wait below.
                                    this.FdtContainer.CatalogUpdated += (sender, e) => catalogScanComplete.Set();
                                    this.FdtContainer.AddDtmToCatalog(progId);
                                    // Blocks this thread until CatalogUpdated is raised; WaitOne
                                    // has no timeout, so if the event never comes, the thread
                                    // waits indefinitely.
                                    catalogScanComplete.WaitOne();


                                    string id1 = progId;
                                    foreach (var dtm in this.FdtContainer.DtmCatalog.DtmTypes.Where(dtm => id1.Equals(dtm.ProgId, StringComparison.CurrentCultureIgnoreCase)))
                                    {
                                        // Re-added types whose hash key was remembered above get
                                        // IsUserCatalogObject false again, and all others with
                                        // this ProgId get true; a type with a remembered key K
                                        // ends with false, while a key not in the list ends with
                                        // true.
                                        dtm.IsUserCatalogObject = !userDefined.Contains(dtm.HashKey);
                                    }
                                }
                            }
                            break;
                        }
                    }));
            // The method returns right after starting the thread, before any DTM has been
            // processed.
            th.Start();
        }
        #endregion last Commands
    }
}
