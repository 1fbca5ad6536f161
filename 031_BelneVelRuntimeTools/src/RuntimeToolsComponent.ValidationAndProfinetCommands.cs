/*
 * Implements the runtime tools component's menu commands: checks on kinematics, the catalog and
 * gun name lengths, marking an external file for code generation, installing device description
 * files, viewing an Ldb file, importing Profinet devices and exporting Profinet I/O as a Kdml
 * profile, and opening a properties node editor. Most handlers read the single selected object
 * from UiFramework, act on it, and report results or caught exceptions in a MessageBox. Several
 * commands have a matching CommandState method that returns Enabled or None from the current
 * selection or the active device controller. The handlers share the FdtContainer catalog and
 * topology, the ObjectStore solution and the kinematicPropertiesQuickView field.
 */
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using Jigfdt.Fdt100;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Commands;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Xml.Kdml;
using BelneVel.Dtms.Common.Xml.LANDALIAProfinetDeviceExportImportSchema;
using BelneVel.Dtms.Common.Xml.Ldb;
using BelneVel.Dtms.Profinet;
using BelneVel.Dtms.Profinet.Xml;
using IppnioVersionFactory = BelneVel.Dtms.Profinet.Xml.IppnioVersionFactory;
using BelneVel.Dtms.Profinet.Xml.Ippnio1;
using BelneVel.Dtms.Profinet.Xml.Interfaces;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.RuntimeTools.Interfaces;
using BelneVel.RuntimeTools.KinematicTools.Helper;
using BelneVel.RuntimeTools.KinematicTools.KinematicValidator;
using BelneVel.RuntimeTools.KinematicTools.QuickPropertiesView;
using BelneVel.RuntimeTools.PropertiesNodeEditor;
using BelneVel.RuntimeTools.WatchEditor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FDTDataTypesSchema = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.RuntimeTools
{
    public partial class RuntimeToolsComponent : SyritiaComponent, IImportExportFactory, ISmartPadService, IServiceProvider
    {
        #region operations

        /// <summary>
        /// Opens the quick properties view for the selected kinematic machine. It opens only while
        /// the kinematicPropertiesQuickView field is null, and this method never clears the field,
        /// so later calls do nothing once a view has been stored.
        /// </summary>
        private void ShowKinematicDetails(object context, object[] parameters)
        {
            var selection = UiFramework.GetSingleSelectedObject() as IKinematicMachine;

            if (selection != null && kinematicPropertiesQuickView == null)
            {
                kinematicPropertiesQuickView = UiFramework.OpenEditorWindow(@"Kinematic Properties Quick View",
               new KinematicQuickPropertiesView(selection, UiFramework));

                // EndInit is called after the view has been passed to OpenEditorWindow, so the
                // editor window is finished only once its content is in place.
                kinematicPropertiesQuickView.EndInit();
            }
        }

        /// <summary>
        /// Checks the selected kinematic machine as a servo gun. Failures list every diagnosis and
        /// return early; success shows a single confirmation. Nothing happens if the selection is
        /// not an IKinematicMachine.
        /// </summary>
        private void ValidateCurrentKinematic(object context, object[] parameters)
        {
            var selection = UiFramework.GetSingleSelectedObject() as IKinematicMachine;

            if (selection != null)
            {
                var validator = new KinematicValidator(selection);

                if (validator.IsServoGunValid() == false)
                {
                    // Each diagnosis goes on its own line after a comma; for example two entries
                    // "A" and "B" become "A, " followed by a line break and then "B".
                    var result = string.Join(", \r\n", validator.GetDiagnosisList().ToArray());
                    var resultCaption = String.Format("Found error in ServoGun {0}", selection.DisplayName);

                    MessageBox.Show(result, resultCaption);
                    return;
                }

                var caption = String.Format("The ServoGun {0} was validated successfully.", selection.DisplayName);
                var text = @"Validation successful.";

                // The first argument of MessageBox.Show is the message text and the second is the
                // title, so the sentence naming the gun becomes the body and "Validation
                // successful." becomes the title.
                MessageBox.Show(caption, text);
            }
        }

        /// <summary>
        /// Validates the solution's working catalog. On failure the validator's error text is shown
        /// and the method returns; on success the count of valid elements is reported.
        /// </summary>
        private void ValidateCurrentCatalog(object context, object[] parameters)
        {
            var catalogValidator = new CatalogValidator(ObjectStore.Solution.WorkingCatalog);

            if (catalogValidator.IsCatalogValid() == false)
            {
                MessageBox.Show(catalogValidator.GetValidationErrors(), "Found validation errors in catalog.");
                return;
            }

            MessageBox.Show(String.Format("{0} elements were sucessfully validated!", catalogValidator.GetNumberOfValidElements()), "Validation sucessfull");
        }

        /// <summary>
        /// Collects every gun in the working catalog and reports the display names that
        /// GetDisplayNamesExceedingRange returns. The length limit is applied inside that helper,
        /// not here.
        /// </summary>
        private void ValidateNameLength(object context, object[] parameters)
        {
            var allGuns = ObjectStore.Solution.WorkingCatalog.FindAllGuns();

            var displayNamesExceedingRange = allGuns.GetDisplayNamesExceedingRange();

            if (displayNamesExceedingRange.Any())
            {
                StringBuilder errorMsg = new StringBuilder();
                errorMsg.Append("Found kinematics exceeding the naming length: \r\n");
                errorMsg.Append("\r\n");

                // One display name per line, with a blank line before and after the list.
                foreach (string displayName in displayNamesExceedingRange)
                {
                    errorMsg.Append(displayName + "\r\n");
                }
                errorMsg.Append("\r\n");

                MessageBox.Show(errorMsg.ToString(), "Found kinematics exceeding the naming length.");
                return;
            }

            // The success count is the number of all guns checked, not only those within range.
            MessageBox.Show(String.Format("{0} elements were sucessfully checked!", allGuns.Count), "Check sucessfull");
        }

        /// <summary>
        /// Switches the selected external file's manifest from conditional to always-included. A
        /// selection that is not an IExternalFile fails the cast and ends in the catch block's
        /// error box.
        /// </summary>
        private void IncludeToCodeGeneration(object context, object[] parameters)
        {
            try
            {
                var selection = (IExternalFile)UiFramework.GetSingleSelectedObject();
                // The change is made on a clone and then assigned back through the Manifest setter
                // rather than by editing the current manifest object. If the clone is not an
                // ExternalFileManifest, nothing changes.
                var manifest = selection.Manifest.Clone() as ExternalFileManifest;
                if (manifest == null)
                    return;
                manifest.AdditionType = ExternalFileAdditionType.Always;
                selection.Manifest = manifest;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, exc.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Enables the command only when the UI selection is a SelectionObject holding exactly one
        /// IExternalFile whose addition type is Conditional. Files already set to Always, or any
        /// other selection, leave the command in None.
        /// </summary>
        private CommandStates IncludeToCodeGenerationCommandState(object context, object[] parameters)
        {
            var selectionObj = UiFramework.SelectedObject as SelectionObject;
            if (selectionObj == null)
                return CommandStates.None;
            var selection = selectionObj.GetSingleSelectedObject() as IExternalFile;
            if (selection == null)
                return CommandStates.None;
            if (selection.Manifest.AdditionType != ExternalFileAdditionType.Conditional)
                return CommandStates.None;

            return CommandStates.Enabled;
        }

        /// <summary>
        /// Downloads three zipped device description archives and unpacks them into the ESI, GSD
        /// and GSDML subfolders of FdtPaths.DeviceDescriptionPath, replacing existing files. It
        /// then merges in the local DeviceDescriptions folder and starts a catalog rescan on a
        /// background thread.
        /// </summary>
        private void InstallDeviceDescriptionFiles(object context, object[] parameters)
        {
            try
            {
                var wc = new WebClient();
                // One temporary file path is reused for all three downloads. Each archive is
                // extracted and its file deleted before the next download writes to the same path.
                var tempPath = Path.GetTempFileName();
                wc.DownloadFile("https://download.beckhoff.com/download/Config/EtherCAT/XML_Device_Description/Beckhoff_EtherCAT_XML.zip", tempPath);

                using (var zip = new ZipFile(tempPath))
                {
                    zip.ExtractAll(Path.Combine(FdtPaths.DeviceDescriptionPath, "ESI"), ExtractExistingFileAction.OverwriteSilently);
                }
                File.Delete(tempPath);

                wc.DownloadFile("https://download.beckhoff.com/download/Config/EtherCAT/EL6731-0010/GSD_EL6731.zip", tempPath);
                using (var zip2 = new ZipFile(tempPath))
                {
                    zip2.ExtractAll(Path.Combine(FdtPaths.DeviceDescriptionPath, "GSD"), ExtractExistingFileAction.OverwriteSilently);
                }
                File.Delete(tempPath);


                wc.DownloadFile("https://download.beckhoff.com/download/Config/EtherCAT/EL6631-0010/GSDML_EL6631.zip", tempPath);
                using (var zip3 = new ZipFile(tempPath))
                {
                    zip3.ExtractAll(Path.Combine(FdtPaths.DeviceDescriptionPath, "GSDML"), ExtractExistingFileAction.OverwriteSilently);
                }
                File.Delete(tempPath);

                // Copies the DeviceDescriptions folder under WorkVisualDirectory into the device
                // description path after the downloads have been extracted.
                DirectoryExtended.Copy(Path.Combine(WorkVisualDirectory, "DeviceDescriptions"), FdtPaths.DeviceDescriptionPath);

                // Both catalog tables are emptied before the rescan, so the catalog is rebuilt
                // only from what the scan finds.
                FdtContainer.DtmCatalog.DtmHashKeyToDtmProxyTable.Clear();
                FdtContainer.DtmCatalog.DtmTypes.Clear();

                // The scan runs on its own thread, and this method returns as soon as the thread
                // starts. The surrounding catch does not cover exceptions thrown on that thread.
                var scanCatalog = new Thread(() =>
                {
                    var catalogScanComplete = new AutoResetEvent(false);
                    // The handler is attached before StartUpdateCatalog is called, so a
                    // CatalogUpdated event raised quickly is still caught and releases the wait
                    // below.
                    FdtContainer.CatalogUpdated += (sender, e) =>
                    {
                        catalogScanComplete.Set();
                    };

                    FdtContainer.StartUpdateCatalog();
                    catalogScanComplete.WaitOne();
                    // After the scan, every DTM type found is flagged as a user catalog object and
                    // then the catalog is saved, so the flags are part of what is persisted.
                    foreach (IDtmProxy dtm in FdtContainer.DtmCatalog.DtmTypes)
                    {
                        dtm.IsUserCatalogObject = true;
                    }
                    FdtContainer.SaveCatalog();
                });
                scanCatalog.Start();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, exc.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The install command is offered only when the "BelneVel.ActiveDeviceController" context
        /// value is not an IDeviceController, which includes a null value.
        /// </summary>
        private CommandStates InstallDeviceDescriptionFilesCommandState(object context, object[] parameters)
        {
            object activeDeviceController = UiFramework.GetContext("BelneVel.ActiveDeviceController").Value;
            if (activeDeviceController is IDeviceController)
                return CommandStates.None;

            return CommandStates.Enabled;
        }

        /// <summary>
        /// Shows the contents of the selected external file as an Ldb file in a watch window. The
        /// archive file is copied to a temporary file, deserialized from there, and the copy is
        /// deleted afterwards.
        /// </summary>
        private void LdbViewer(object context, object[] parameters)
        {
            try
            {
                var selection = UiFramework.GetSingleSelectedObject();
                // The same selection is used twice: as a named object only for the window title,
                // falling back to "Ldb-file", and as an IExternalFile for the data.
                var controller = selection as INamedDomainObject;

                var selectedExternalFile = (IExternalFile)selection;
                var archiveFile = selectedExternalFile.GetArchiveFile(ObjectStore);
                var fi = new FileInfo(Path.GetTempFileName());
                archiveFile.Copy(fi, false, true);

                using (var stream = File.OpenRead(fi.FullName))
                {
                    var ldbFile = stream.Deserialize<LdbFile>();
                    WatchWindow.Show(controller == null ? @"Ldb-file" : controller.DisplayName, ldbFile, ldbFile.GetType());
                }
                // The delete comes after the using block, so the read stream is already closed
                // when the temporary file is removed.
                fi.Delete();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, exc.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Enabled for any single selected IExternalFile. Whether its content really is an Ldb file
        /// is only found out when LdbViewer deserializes it.
        /// </summary>
        private CommandStates LdbViewerCommandState(object context, object[] parameters)
        {
            var selection = UiFramework.GetSingleSelectedObject();

            if (selection is IExternalFile) return Syritia.Components.CommandStates.Enabled;
            else
                return Syritia.Components.CommandStates.None;
        }

        /// <summary>
        /// Imports a .kpnx document in two passes. First each device entry is rewritten in memory.
        /// Then the communication DTM is created in the FDT topology and every generic device entry
        /// is added under its first channel.
        /// </summary>
        private void ProfinetImport(object context, object[] parameters)
        {
            try
            {
                var dialog = new OpenFileDialog
                {
                    Multiselect = false,
                    Title = @"Profinet Import - Datei öffnen",
                    Filter = @"LANDALIA Profinet (*.kpnx)|*.kpnx"
                };

                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                var document = LANDALIAProfinetDeviceExportImportRoot.Load(dialog.FileName);
                foreach (var item in document.ProfinetDevice)
                {
                    // Generic device entries get a new AR UUID on each import. When displayName is
                    // missing, the station name from the device's network data is used instead.
                    if (item.progId.Equals("BelneVel.Dtms.Profinet.GenericProfinetDeviceDtm", StringComparison.InvariantCultureIgnoreCase))
                    {
                        item.dtm_FDT.DtmDevice.BusInformation[0].UserDefinedBus.pnio_DeviceList.Device[0].AR[0].arUUID = Guid.NewGuid();
                        if (item.displayName == null)
                            item.displayName = item.dtm_FDT.DtmDevice.BusInformation[0].UserDefinedBus.pnio_DeviceList.Network.nameOfStation;
                    }

                    // Any existing ControllerType, IsVKRC and FirmwareVersion variables are
                    // removed and fresh ones appended, so a file that already carries them ends up
                    // with exactly one of each. The loop runs backwards so that RemoveAt does not
                    // shift the indices still to be visited.
                    var oldVariables = item.dtm_FDT.DtmDevice.ExportedVariables.fdt_DtmVariables.DtmVariable.ToList();
                    for (var i = oldVariables.Count - 1; i >= 0; i--)
                    {
                        var varName = oldVariables[i].name;
                        if (varName.Equals("ControllerType") || varName.Equals("IsVKRC") || varName.Equals("FirmwareVersion"))
                            oldVariables.RemoveAt(i);
                    }

                    // The three new variables take their values from ActiveDeviceController, which
                    // ProfinetImportCommandState requires to be non-null before the command can
                    // run.
                    var firmwareVar = new FDTDataTypesSchema.DtmVariable
                    {
                        name = "FirmwareVersion",
                        descriptor = "System.String",
                        Value = new FDTDataTypesSchema.Value
                        {
                            Variant = new FDTDataTypesSchema.Variant
                            {
                                dataType = FDTDataTypesSchema.dataType.String,
                                StringData = new FDTDataTypesSchema.StringData
                                {
                                    string_1 = ActiveDeviceController.FirmwareVersion
                                }
                            }
                        }
                    };

                    var controllerVar = new FDTDataTypesSchema.DtmVariable
                    {
                        name = "ControllerType",
                        descriptor = "System.String",
                        Value = new FDTDataTypesSchema.Value
                        {
                            Variant = new FDTDataTypesSchema.Variant
                            {
                                dataType = FDTDataTypesSchema.dataType.String,
                                StringData = new FDTDataTypesSchema.StringData
                                {
                                    string_1 = ActiveDeviceController.ControllerType
                                }
                            }
                        }
                    };

                    var isVKRCVar = new FDTDataTypesSchema.DtmVariable
                    {
                        name = "IsVKRC",
                        descriptor = "System.Boolean",
                        Value = new FDTDataTypesSchema.Value
                        {
                            Variant = new FDTDataTypesSchema.Variant
                            {
                                dataType = FDTDataTypesSchema.dataType.String,
                                StringData = new FDTDataTypesSchema.StringData
                                {
                                    string_1 = ActiveDeviceController.ControllerType.StartsWith("V") ? "True" : "False"
                                }
                            }
                        }
                    };

                    // The variables are appended in the order IsVKRC, ControllerType,
                    // FirmwareVersion, after all other kept variables.
                    oldVariables.Add(isVKRCVar);
                    oldVariables.Add(controllerVar);
                    oldVariables.Add(firmwareVar);
                    item.dtm_FDT.DtmDevice.ExportedVariables.fdt_DtmVariables.DtmVariable = oldVariables.ToArray();
                }
                // The communication DTM type must exist in the catalog. If it is missing, the
                // method returns without changing the topology and the rewritten document is
                // discarded.
                var broker = FdtContainer.DtmCatalog.DtmTypes.FirstOrDefault(candidate => candidate.ProgId.Equals("BelneVel.Dtms.Profinet.ProfinetCommunicationDtm", StringComparison.InvariantCultureIgnoreCase));
                if (broker == null)
                {
                    return;
                }

                var topology = (IFdtTopology)FdtContainer;

                // The communication DTM is created at the topology root (empty parent path). Its
                // first child channel's path becomes the parent for every device created below.
                var path = topology.CreateChild(broker.XmlDtmInfo, string.Empty);

                var dtm = FdtContainer.GetDtmProxyBySystemTag(path);

                var childPath = ((IFdtChannelProxy)dtm.Children[0]).ChannelPath;

                foreach (var item in document.ProfinetDevice)
                {
                    if (item.progId.Equals("BelneVel.Dtms.Profinet.ProfinetCommunicationDtm", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The entry with the communication ProgId supplies the parameters of the
                        // newly created communication DTM; if there are several such entries, the
                        // last one applied wins.
                        dtm.SetParameters(item.dtm_FDT.ToString());
                    }
                    else if (item.progId.Equals("BelneVel.Dtms.Profinet.GenericProfinetDeviceDtm", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // A device whose DTM type GetDtm cannot resolve is skipped without a
                        // message.
                        var device = GetDtm(item.dtm_FDT.fdt_DtmDeviceType);
                        if (device != null)
                        {
                            var devicePath = topology.CreateChild(device.XmlDtmInfo, childPath);
                            var deviceDtm = FdtContainer.GetDtmProxyBySystemTag(devicePath);

                            deviceDtm.SetParameters(item.dtm_FDT.ToString());
                            deviceDtm.Name = item.displayName;
                        }
                    }
                    else
                    {
                        // An unknown ProgId stops the import and the message is shown by the catch
                        // below. Devices created before that entry stay in the topology.
                        throw new Exception("ProgId: " + item.progId + " is unknown!");
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, exc.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Import is enabled only while an active device controller exists, because the first pass
        /// reads its firmware version and controller type.
        /// </summary>
        private CommandStates ProfinetImportCommandState(object context, object[] parameters)
        {
            if (ActiveDeviceController != null)
                return CommandStates.Enabled;
            return CommandStates.None;
        }

        /// <summary>
        /// Builds a Kdml profile with one byte-wide I/O channel per data byte of the selected
        /// Profinet communication DTM, plus one extra byte channel per application relation, and
        /// writes it to the chosen file.
        /// </summary>
        private void ProfinetKdmlExport(object context, object[] parameters)
        {
            try
            {
                var dialog = new SaveFileDialog
                {
                    Title = @"Kdml - Datei speichern",
                    Filter = @"Kdml-Datei (*.kdml)|*.kdml"
                };

                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                var root = (ProfinetCommunicationDtm)((IDtmProxy)UiFramework.GetSingleSelectedObject()).EncapsulatedObject;
                var ippnioroot = IppnioVersionFactory.IppnioFactory.Create(root, false);

                var ioChannels = new List<IOChannel>();

                UInt32 inputOffset = 0;
                var applicationRelations = new List<IApplicationRelation>(ippnioroot.ApplicationRelations);
                // Relations are sorted by ArUid so that byte offsets are assigned in ascending
                // relation order, whatever order the factory returned them in.
                applicationRelations.Sort((x, y) => x.ArUid.CompareTo(y.ArUid));
                foreach (var applicationRelation in applicationRelations)
                {
                    UInt32 inputLength = 0;
                    UInt32 outputLength = 0;
                    // The first pass sums each relation's input and output sizes in bytes. Each
                    // element length is rounded up from bits, for example 12 bits gives (12 + 7)
                    // >> 3 = 2 bytes.
                    foreach (var descriptions in applicationRelation.SubmoduleParameters.SelectMany((submoduleParameter) =>
                        submoduleParameter.RelatedApiSubModules.SelectMany(relatedApiSubModule =>
                            relatedApiSubModule.Submodules.SelectMany(submodule => submodule.ElementDescriptions))))
                    {
                        if (descriptions.Direction == DataDescription.Input)
                            inputLength += (descriptions.Length + 7u) >> 3;
                        else
                            outputLength += (descriptions.Length + 7u) >> 3;

                    }
                    foreach (var applicationRelationSubmoduleParameter in applicationRelation.SubmoduleParameters)
                    {
                        foreach (var applicationRelationSubmoduleRelatedApiSubModule in applicationRelationSubmoduleParameter.RelatedApiSubModules)
                        {
                            foreach (var applicationRelationSubmodule in applicationRelationSubmoduleRelatedApiSubModule.Submodules)
                            {
                                foreach (var descriptions in applicationRelationSubmodule.ElementDescriptions)
                                {
                                    // Each element gets one channel per byte, numbered by i. For
                                    // example, relation 1, slot 2, subslot 1, byte 3 is named
                                    // "01:02:01:0003" followed by the interpretation and
                                    // direction.
                                    var arSizeBytes = (descriptions.Length + 7) >> 3;
                                    for (uint i = 0; i < arSizeBytes; i++)
                                    {
                                        var ioChannel = new IOChannel();
                                        ioChannel.Name = $"{applicationRelation.ArUid:00}:{applicationRelationSubmoduleRelatedApiSubModule.SlotNumber:00}:{applicationRelationSubmodule.SubslotNumber:00}:{i:0000} {descriptions.Interpretation} {descriptions.Direction}";
                                        ioChannel.NameSpecified = true;
                                        // Every channel is written with Direction.Output and type
                                        // BYTE, whatever the element's own direction.
                                        ioChannel.Direction = Direction.Output;
                                        ioChannel.DirectionSpecified = true;
                                        ioChannel.DataType = IecDataType.BYTE;
                                        ioChannel.DataTypeSpecified = true;
                                        // The offset is the element offset rounded up to whole
                                        // bytes, plus the relation's starting offset, plus the
                                        // byte index, plus the relation's input size for output
                                        // elements. Example: inputs 4 bytes, outputs 2 bytes,
                                        // start 0, output element at bit offset 8, i = 0 gives ((8
                                        // + 7) >> 3) + 0 + 0 + 4 = 5.
                                        ioChannel.ByteOffset = (uint)((descriptions.Offset + 7 >> 3) + inputOffset + i + (descriptions.Direction == DataDescription.Output ? inputLength : 0));
                                        ioChannel.ByteOffsetSpecified = true;
                                        ioChannels.Add(ioChannel);
                                    }
                                }
                            }
                        }
                    }
                    // The next free offset is moved past all input and output bytes of this
                    // relation, and the extra byte channel is placed there; in the example above
                    // it lands at 6 and the next relation starts at 7.
                    inputOffset += inputLength + outputLength;
                    var ioChannelTevan = new IOChannel();
                    ioChannelTevan.Name = $"{applicationRelation.ArUid:00} Tevan Byte";
                    ioChannelTevan.NameSpecified = true;
                    ioChannelTevan.Direction = Direction.Output;
                    ioChannelTevan.DirectionSpecified = true;
                    ioChannelTevan.DataType = IecDataType.BYTE;
                    ioChannelTevan.DataTypeSpecified = true;
                    ioChannelTevan.ByteOffset = inputOffset;
                    ioChannelTevan.ByteOffsetSpecified = true;
                    ioChannels.Add(ioChannelTevan);
                    inputOffset++;
                }
                var kdmlProfile = new KdmlProfile
                {
                    Device = new Device
                    {
                        Date = DateTime.Now,
                        DateSpecified = true,
                        Vendor = @"BelneVel GmbH",
                        VendorSpecified = true,
                        Creator = Environment.UserName,
                        CreatorSpecified = true,
                        Version = @"V8.0.0_Build5117",
                        VersionSpecified = true,
                        IOChannels = ioChannels.ToArray()
                    },
                };
                // FileMode.Create overwrites an existing file at the chosen path.
                using (var stream = File.Open(dialog.FileName, FileMode.Create, FileAccess.Write))
                {
                    SerializerHelper.WriteXml(x => x, kdmlProfile, stream);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, exc.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Export is enabled only when the single selected object is a DTM proxy whose ProgId is
        /// the Profinet communication DTM, matching the cast ProfinetKdmlExport makes on that
        /// proxy's encapsulated object.
        /// </summary>
        private CommandStates ProfinetKdmlExportCommandState(object context, object[] parameters)
        {
            var selection = UiFramework.GetSingleSelectedObject() as IDtmProxy;
            if (selection == null)
                return CommandStates.None;

            if (!selection.ProgId.Equals("BelneVel.Dtms.Profinet.ProfinetCommunicationDtm", StringComparison.InvariantCultureIgnoreCase))
                return CommandStates.None;

            return CommandStates.Enabled;
        }

        /// <summary>
        /// Opens a properties node editor only when exactly one domain object is selected. A named
        /// domain object is edited through its PropertiesRoot; any other object must itself be an
        /// IPropertiesNode, or the cast throws.
        /// </summary>
        private void PropertiesNodeEditor(object context, object[] parameters)
        {
            var selectedObjects = GetSelectedDomainObjects(UiFramework);
            if (selectedObjects.Count != 1)
                return;

            IPropertiesNode node;
            var n = selectedObjects[0] as INamedDomainObject;
            if (n != null)
                node = n.PropertiesRoot;
            else
                node = (IPropertiesNode)selectedObjects[0];

            // The model is built with a null first argument and the chosen node, then set as the
            // view's DataContext before the window is opened.
            var model = new PropertiesNodeModel(null, node);

            var view = new PropertiesNodeEditorView();
            view.DataContext = model;

            var editor= UiFramework.OpenEditorWindow("PropertiesNode.Editor", view);
            var prefix =string.Empty; 
            // Only named objects get a caption prefix in brackets: the display name, or
            // DefaultName() when the display name is null or empty. For example, a node named
            // "Gun1" gives "[Gun1] " followed by the localized editor title.
            if (n != null)
            {
                if (string.IsNullOrEmpty(n.DisplayName))
                {
                    prefix = "[" + n.DefaultName() + "] ";
                }
                else
                {
                    prefix = "[" +n.DisplayName + "] ";
                }
            }

            editor.Caption = prefix + CommonResourceService.GetString("RuntimeTools.PropertiesNodeEditor");
            // EndInit is called after the caption is set, so the window is finished with its final
            // caption.
            editor.EndInit();
        }

        #endregion // operations 
    }

}
