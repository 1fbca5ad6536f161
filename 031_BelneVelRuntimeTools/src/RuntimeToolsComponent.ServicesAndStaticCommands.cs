/*
 * Exposes the host application's services to the rest of the component through lazily resolved
 * properties, and supplies the callbacks behind its developer commands. Every service property
 * goes through GetService, which asks the IoC container first and falls back to the base
 * component's lookup, then keeps the result in a backing field so later reads skip resolution.
 * Command state methods return Enabled or Disabled based on the current selection, the open
 * solution, a file on disk or static flags. The matching action methods open file dialogs, convert
 * or view files, or edit project objects. Most actions catch every exception and show it in a
 * message box instead of letting it propagate.
 */
using System;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Reflection;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Common.WorkVisual;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.FeatureFlags;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Misc;
using BelneVel.CoreUtil.Misc.Interfaces;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Xml.Eni;
using BelneVel.Dtms.Common.Xml.Ldb;
using BelneVel.MadaConfiguration.Database;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.RuntimeTools.CatalogGenerator;
using BelneVel.RuntimeTools.FdtDomGenerator;
using BelneVel.RuntimeTools.FSoECreator;
using BelneVel.RuntimeTools.Interfaces;
using BelneVel.RuntimeTools.OptionsTools;
using BelneVel.RuntimeTools.WatchEditor;
using BelneVel.SafetyConfig.ViewModel;
using BelneVel.SignalConnection.Common;
using BelneVel.TransformationService;

namespace BelneVel.RuntimeTools
{
    public partial class RuntimeToolsComponent : SyritiaComponent, IImportExportFactory, ISmartPadService, IServiceProvider
    {
        #region Implementation of ISmartPadService

        /// <summary>
        ///   Gets an ICommonResourceService
        ///   service from the app.
        /// </summary>
        public ICommonResourceService2 CommonResourceService
        {
            // Resolved on first read and cached in the backing field; because the null-coalescing
            // assignment only stores a non-null result, a failed lookup is retried on every later
            // read instead of being remembered as null.
            get { return commonResourceService ?? (commonResourceService = (ICommonResourceService2)GetService(typeof(ICommonResourceService2))); }
        }

        /// <summary>
        /// Gets the AF-Applicationcore.TheApplication service.
        /// </summary>
        public ITheApplication TheApplicationService
        {
            // Same lazy pattern as the other service properties: the hard cast throws
            // InvalidCastException only if a non-null service of the wrong type is returned, while
            // a null result simply leaves the field empty for the next attempt.
            get { return theApplicationService ?? (theApplicationService = (ITheApplication)GetService(typeof(ITheApplication))); }
        }

        /// <summary>
        /// Gets the fdt container.
        /// </summary>
        public ISyritiaFdtContainer FdtContainer
        {
            // Resolution goes through GetService, so the IoC container is consulted before the
            // base component's service lookup.
            get { return fdtContainer ?? (fdtContainer = (ISyritiaFdtContainer)GetService(typeof(ISyritiaFdtContainer))); }
        }

        /// <summary>
        ///   Gets the FeatureFlagManager.
        /// </summary>
        public IFeatureFlagManager FeatureFlagManager
        {
            // Cached after the first successful resolution; a null result is not cached and
            // triggers another lookup on the next read.
            get { return featureFlagManager ?? (featureFlagManager = (IFeatureFlagManager)GetService(typeof(IFeatureFlagManager))); }
        }

        /// <summary>
        ///   Gets the IDialogManager.
        /// </summary>
        public IDialogManager DialogManager
        {
            // Used by ResetProjectHistoryRestore to report its result, so the first reset resolves
            // the dialog manager here if nothing touched it earlier.
            get { return dialogManager ?? (dialogManager = (IDialogManager)GetService(typeof(IDialogManager))); }
        }

        /// <summary>
        ///   Gets the IContainer for resolving services through Ioc.
        /// </summary>
        public IContainer IoCContainer { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the current user is in a valid domain.
        /// </summary>
        public bool IsValidDomain
        {
            get
            {
                // The nullable field distinguishes "not checked yet" from a false result, so the
                // domain check runs at most once and a false outcome is cached just like true.
                if (!isValidDomain.HasValue)
                {
                    // Compares the user's domain name with the domain name reported by the same
                    // manager; the result is fixed for the lifetime of this component instance.
                    isValidDomain = activeDirectoryManager.IsValidDomain(activeDirectoryManager.GetUserDomainName(), activeDirectoryManager.GetDomainName());
                }

                return isValidDomain.Value;
            }
        }

        /// <summary>
        ///   Gets an IObjectStore
        ///   service from the app.
        /// </summary>
        public IObjectStore ObjectStore
        {
            // Several command-state and action methods read this property, so the first of them to
            // run performs the actual resolution.
            get { return objectStore ?? (objectStore = (IObjectStore)GetService(typeof(IObjectStore))); }
        }

        /// <summary>
        ///   Gets an ISignalConnectionService
        ///   service from the app.
        /// </summary>
        public Syritia.SignalConnection.ISignalConnectionService SignalConnectionService
        {
            // The fully qualified type name is used for both the property type and the lookup key,
            // so the service is found under that exact interface.
            get { return signalConnectionService ?? (signalConnectionService = (Syritia.SignalConnection.ISignalConnectionService)GetService(typeof(Syritia.SignalConnection.ISignalConnectionService))); }
        }

        internal ISmartPadService SmartPadService
        {
            // Unlike the sibling properties this uses "as", so a registered object of an
            // unexpected type yields null rather than an InvalidCastException, and null is not
            // cached.
            get { return smartPadService ?? (smartPadService = GetService(typeof(ISmartPadService)) as ISmartPadService); }
        }

        /// <summary>
        /// Gets a TransactionService.
        /// </summary>
        public ITransactionService TransactionService
        {
            // Resolved lazily through GetService and cached once non-null.
            get { return transactionService ?? (transactionService = (ITransactionService)GetService(typeof(ITransactionService))); }
        }

        /// <summary>
        /// Gets the <see cref="ITransformationService"/> service.
        /// </summary>
        public ITransformationService TransformationService
        {
            // Resolved lazily through GetService and cached once non-null.
            get { return transformationService ?? (transformationService = (ITransformationService)GetService(typeof(ITransformationService))); }
        }

        /// <summary>
        /// Gets the WorkVisual UIFramework initialized during WorkVisual startup. 
        /// </summary>
        public IUIFramework2 UiFramework
        {
            get
            {
                // Written as an explicit check but behaves like the other lazy properties: only a
                // non-null service ends the repeated lookups.
                if (uIFramework == null)
                {
                    uIFramework = (IUIFramework2)GetService(typeof(IUIFramework2));
                }

                return uIFramework;
            }
        }

        /// <summary>
        /// Gets the WorkVisual root directory.
        /// </summary>
        public string WorkVisualDirectory
        {
            // Reads the static TheApplication object directly rather than the lazily resolved
            // TheApplicationService property, so no service resolution happens here.
            get { return TheApplication.ApplicationStartupPath; }
        }

        /// <summary>
        /// Gets an IXmlGenerationService
        /// service from the app.
        /// </summary>
        public IXmlGenerationService XmlGenerationService
        {
            // Resolved lazily through GetService and cached once non-null.
            get { return xmlGenerationService ?? (xmlGenerationService = (IXmlGenerationService)GetService(typeof(IXmlGenerationService))); }
        }

        #endregion

        /// <summary>
        /// Initialize the component.
        /// </summary>
        public override void Initialize()
        {
            // Initialize only hooks the framework's lifecycle events; the handlers run later when
            // startup completes or the application shuts down, and each call to Initialize would
            // add another subscription to each event.
            ComponentFramework.StartupCompleted += ComponentFrameworkStartupCompleted;
            ComponentFramework.Terminating += ComponentFrameworkTerminating;
            ComponentFramework.Terminated += ComponentFrameworkTerminated;
        }

        /// <summary>
        /// Gets a service of the specified type.
        /// </summary>
        /// <returns>A service of type <paramref name="serviceType"></paramref>, or null if there is no service object of type <paramref name="serviceType"></paramref>.</returns>
        /// <filterpriority>1</filterpriority>
        /// <param name="serviceType">An object that specifies the type of service object to get. </param>
        public object GetService(Type serviceType)
        {
            // IoCContainer must be assigned before any service property is read, since every lazy
            // getter funnels through here and a null container would throw NullReferenceException.
            var resolved = IoCContainer.Resolve(serviceType);
            // A null from the container falls back to the base component's lookup, so a service
            // registered in either place is found, with the container taking precedence.
            return resolved ?? base.GetService(serviceType);
        }

        /// <summary>
        /// Gets a service of the specified type.
        /// </summary>
        /// <typeparam name="T">The type of the service.</typeparam>
        /// <returns>A service of type <paramref name="T"></paramref>, or null if there is no service object of type <paramref name="T"></paramref>.</returns>
        public T GetService<T>()
        {
            // For a reference type T a missing service returns null; for a value type T, unboxing
            // the null result throws NullReferenceException.
            return (T)GetService(typeof(T));
        }

        private static CommandStates AddOptionsUpdatedEventDemoHandlerCommandState(object context, object[] parameters)
        {
            // Add and remove commands for this handler use opposite checks on the same static
            // flag, so exactly one of the pair is enabled at any time.
            if (OptionsUpdateEventDemoHandler.OptionsUpdatedEventIsHandled)
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        private static CommandStates AddOptionsUpdatingEventDemoHandlerCommandState(object context, object[] parameters)
        {
            // Mirrors the "updated" pair: adding is disabled while the updating handler is
            // attached, and RemoveOptionsUpdatingEventDemoHandlerCommandState enables the opposite
            // case.
            if (OptionsUpdateEventDemoHandler.OptionsUpdatingEventIsHandled)
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        private static CommandStates CanCreateCatalog(object context, object[] parameters)
        {
            // The executable is looked for in the application startup folder each time the state
            // is queried, so placing or removing the file changes the command state without a
            // restart.
            if (!File.Exists(Path.Combine(TheApplication.ApplicationStartupPath, "CatalogGeneratorConsole.exe")))
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        private static CommandStates CheckMd5CommandState(object context, object[] parameters)
        {
            return CommandStates.Enabled;
        }

        private static CommandStates RescanDtmCatalogRepeatedlyCommandState()
        {
            return CommandStates.Enabled;
        }

        private static void CreateCatalog(object context, object[] parameters)
        {
            // Opens the generator dialog with a fresh view model every time, so no state carries
            // over between invocations.
            TheApplication.ShowWpfDialog(new CatalogGeneratorView(new CatalogGeneratorViewmodel()));
        }

        private static ExternalFileManifest CreateManifest(IExternalFile externalFile)
        {
            ExternalFileManifest sourceManifest = externalFile.Manifest;
            // Keeps the directory and base name of the source target and swaps only the extension;
            // for example an ActionParameter of "Config/robot.xml" becomes
            // "Config/robot.patch.xml".
            string destination = Path.ChangeExtension(sourceManifest.ActionParameter, ".patch.xml");
            // The new manifest keeps the source element type but uses a Copy action and the
            // AdditionalInput addition type, with the remaining optional arguments left null.
            return new ExternalFileManifest(sourceManifest.ElementType, "Copy", destination, null, null, null, ExternalFileAdditionType.AdditionalInput);
        }

        private static CommandStates DeleteAllProjectsCommandState(object context, object[] parameters)
        {
            return CommandStates.Enabled;
        }

        private static CommandStates DtmRegistryViewerCommandState(object context, object[] parameters)
        {
            return CommandStates.Enabled;
        }

        private static void EniViewerOpenFile(object context, object[] parameters)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog
                {
                    Multiselect = false,
                    Title = "Eni Viewer",
                    Filter = "EtherCAT Network Information (*.xml)|*.xml"
                };

                // Cancelling the dialog ends the command silently without opening the viewer.
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                BelneVel.RuntimeTools.EniViewer.EniViewerWindow.Show(dialog.FileName);
            }
            catch (Exception ex)
            {
                // The exception message becomes the body and the stack trace becomes the caption
                // of the error box.
                MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static CommandStates EniViewerOpenFileCommandState(object context, object[] parameters)
        {
            return CommandStates.Enabled;
        }

        private static void ExportMadaDatabase()
        {
            try
            {
                // The target lies in the application startup folder, so any previous export there
                // is replaced.
                FileInfo file = new FileInfo(Path.Combine(TheApplication.ApplicationStartupPath, "MadaDatabase.xml"));
                if (file.Exists)
                {
                    // The read-only attribute is cleared first because deleting a read-only file
                    // through FileInfo.Delete throws UnauthorizedAccessException.
                    file.IsReadOnly = false;
                    file.Delete();
                }

                // Writes the resource embedded in the assembly that defines MadaDatabase to the
                // same path, so the exported file always reflects the resource compiled into that
                // assembly.
                ManifestResources.ExtractEmbeddedFile(typeof(MadaDatabase).Assembly, "BelneVel.MadaConfiguration.Database.MadaDatabase.xml", file.FullName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static CommandStates ExportMadaDatabaseCommandState()
        {
            return CommandStates.Enabled;
        }

        private static CommandStates FastDeployCommandState(object context, object[] parameters)
        {
            return CommandStates.Enabled;
        }

        private static void FdtDomGenerator(object context, object[] parameters)
        {
            try
            {
                FolderBrowserDialog sfd = new FolderBrowserDialog
                {
                    Description = "Fdt Dom Generator - Ausgabeverzeichnis"
                };

                // The generator runs only when a folder was chosen; the completion message below
                // is shown in either case.
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    DomGenerator.Run(new DirectoryInfo(sfd.SelectedPath));
                }

                MessageBox.Show("Fertig!", "Fdt Dom Generator", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static CommandStates FdtDomGeneratorCommandState(object context, object[] parameters)
        {
            return CommandStates.Enabled;
        }

        private static void FormatEniFile(object context, object[] parameters)
        {
            try
            {
                OpenFileDialog dialogOpen = new OpenFileDialog
                {
                    Multiselect = false,
                    Title = "Format ENI - Datei öffnen",
                    Filter = "EtherCAT Network Information (*.xml)|*.xml"
                };

                if (dialogOpen.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                EniProfile profile;

                // The input stream is fully read and closed before the save dialog opens, so the
                // user may choose the same file as the target without a sharing conflict.
                using (FileStream lFile = File.OpenRead(dialogOpen.FileName))
                {
                    profile = SerializerHelper.Deserialize<EniProfile>(lFile);
                }

                SaveFileDialog dialogSave = new SaveFileDialog
                {
                    InitialDirectory = Path.GetFullPath(dialogOpen.FileName),
                    FileName = string.Format(CultureInfo.InvariantCulture, "{0} formatiert", Path.GetFileNameWithoutExtension(dialogOpen.FileName)),
                    Title = "Format ENI - Datei speichern",
                    Filter = "EtherCAT Network Information (*.xml)|*.xml"
                };

                if (dialogSave.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // FileMode.Create truncates an existing file, so the chosen target is completely
                // replaced by the reserialized profile.
                using (FileStream lFile = File.Open(dialogSave.FileName, FileMode.Create, FileAccess.Write))
                {
                    // ReSharper disable once ConvertToLambdaExpression
                    SerializerHelper.WriteXml(x => { return x; }, profile, lFile);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static CommandStates FormatEniFileCommandState(object context, object[] parameters)
        {
            return CommandStates.Enabled;
        }

        private static void FsoECreator(object context, object[] parameters)
        {
            try
            {
                // Any failure while opening the FSoE creator window is reported in a message box
                // instead of propagating.
                FSoECreatorView.ShowWpf();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static CommandStates FSoeCreatorCommandState(object context, object[] parameters)
        {
            return CommandStates.Enabled;
        }

        private static string GetOwner(IDomainObject reference)
        {
            // Kinematic nodes are described with their owning machine so that nodes with the same
            // identifier on different machines can be told apart.
            var node = reference as IKinematicNode ;

            if (node != null)
            {
                // Produces text of the form "X ( of Y)", where X is the node identifier and Y is
                // the default name of the node's kinematic machine.
                return $"{node.GetIdentifier()} ( of {node.KinematicMachine.DefaultName()})";
            }

            // Every other domain object is described only by its default name.
            return reference.DefaultName();
        }

        private static void Ippnio2Kdml(object context, object[] parameters)
        {
            try
            {
                OpenFileDialog dialogOpen = new OpenFileDialog
                {
                    Multiselect = false,
                    Title = "IPPNIO2KDML - Datei öffnen",
                    Filter = "IPPNIO (*.xml)|*.xml"
                };

                if (dialogOpen.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                LdbFile ippnio;

                using (FileStream lFile = File.OpenRead(dialogOpen.FileName))
                {
                    // The selected file is read with the binary serializer into an LdbFile, the
                    // same type Ldb2Xml and LdbViewerOpenFile use.
                    ippnio = BinarySerializerHelper.Deserialize<LdbFile>(lFile);
                }

                SaveFileDialog dialogSave = new SaveFileDialog
                {
                    InitialDirectory = Path.GetFullPath(dialogOpen.FileName),
                    FileName = string.Format(CultureInfo.InvariantCulture, "{0}", Path.GetFileNameWithoutExtension(dialogOpen.FileName)),
                    Title = "IPPNIO2KDML - Datei speichern",
                    Filter = "KDML-Datei (*.kdml)|*.kdml"
                };

                if (dialogSave.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                using (FileStream lFile = File.Open(dialogSave.FileName, FileMode.Create, FileAccess.Write))
                {
                    // ReSharper disable once ConvertToLambdaExpression
                    SerializerHelper.WriteXml(x => { return x; }, ippnio, lFile);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static CommandStates Ippnio2KdmlCommandState(object context, object[] parameters)
        {
            return CommandStates.Enabled;
        }

        private static void Ldb2Xml(object context, object[] parameters)
        {
            try
            {
                OpenFileDialog dialogOpen = new OpenFileDialog
                {
                    Multiselect = false,
                    Title = "Ldb2Xml - Datei öffnen",
                    Filter = "Ldb (*.ldb)|*.ldb"
                };

                if (dialogOpen.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                LdbFile ldbFile;

                using (FileStream lFile = File.OpenRead(dialogOpen.FileName))
                {
                    // The binary .ldb content is fully deserialized before the save dialog
                    // appears, so the source file is closed by then.
                    ldbFile = BinarySerializerHelper.Deserialize<LdbFile>(lFile);
                }

                SaveFileDialog dialogSave = new SaveFileDialog
                {
                    InitialDirectory = Path.GetFullPath(dialogOpen.FileName),
                    FileName = string.Format(CultureInfo.InvariantCulture, "{0}", Path.GetFileNameWithoutExtension(dialogOpen.FileName)),
                    Title = "Ldb2Xml - Datei speichern",
                    Filter = "Xml-Datei (*.xml)|*.xml"
                };

                if (dialogSave.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                using (FileStream lFile = File.Open(dialogSave.FileName, FileMode.Create, FileAccess.Write))
                {
                    // ReSharper disable once ConvertToLambdaExpression
                    SerializerHelper.WriteXml(x => { return x; }, ldbFile, lFile);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static CommandStates Ldb2XmlCommandState(object context, object[] parameters)
        {
            return CommandStates.Enabled;
        }

        private static void LdbViewerOpenFile(object context, object[] parameters)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog
                {
                    Multiselect = false,
                    Title = "Ldb Viewer",
                    Filter = "Profibus CP5614A2 (*.ldb)|*.ldb"
                };

                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // FileInfo supplies the bare file name used as the watch window title, while the
                // full path is used for reading.
                FileInfo fileInfo = new FileInfo(dialog.FileName);

                using (FileStream stream = File.OpenRead(fileInfo.FullName))
                {
                    LdbFile ldbFile = BinarySerializerHelper.Deserialize<LdbFile>(stream);
                    // The runtime type of the deserialized object is passed along with it, so the
                    // watch window inspects it as an LdbFile.
                    WatchWindow.Show(fileInfo.Name, ldbFile, ldbFile.GetType());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static CommandStates LdbViewerOpenFileCommandState(object context, object[] parameters)
        {
            return CommandStates.Enabled;
        }

        private static void OpenExplorer(string explorerParameter)
        {
            try
            {
                // The parameter string is handed to explorer.exe unchanged, so callers must quote
                // paths that contain spaces; a failure to start the process is reported below.
                Process.Start("explorer.exe", explorerParameter);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static CommandStates RemoveMD5CommandState(object context, object[] parameters)
        {
            return CommandStates.Enabled;
        }

        private static void RemoveOptionsUpdatedEventDemoHandler(object context, object[] parameters)
        {
            try
            {
                // Errors from detaching the handler are shown in a message box rather than
                // propagated.
                OptionsUpdateEventDemoHandler.RemoveOptionsUpdatedEventDemoHandler();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static CommandStates RemoveOptionsUpdatedEventDemoHandlerCommandState(object context, object[] parameters)
        {
            // Removing is possible only while the handler is attached, the inverse of
            // AddOptionsUpdatedEventDemoHandlerCommandState.
            if (!OptionsUpdateEventDemoHandler.OptionsUpdatedEventIsHandled)
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        private static void RemoveOptionsUpdatingEventDemoHandler(object context, object[] parameters)
        {
            try
            {
                // Errors from detaching the handler are shown in a message box rather than
                // propagated.
                OptionsUpdateEventDemoHandler.RemoveOptionsUpdatingEventDemoHandler();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static CommandStates RemoveOptionsUpdatingEventDemoHandlerCommandState(object context, object[] parameters)
        {
            // Removing is possible only while the handler is attached, the inverse of
            // AddOptionsUpdatingEventDemoHandlerCommandState.
            if (!OptionsUpdateEventDemoHandler.OptionsUpdatingEventIsHandled)
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        private void ResetProjectHistoryRestore()
        {
            // Single throws InvalidOperationException unless exactly one domain object is
            // selected; this method does not catch it.
            IDomainObject expectedOneDomainObject = GetSelectedDomainObjects().Single();

            // A selected cell contributes all of its device controllers; a cell without a
            // controller list, or any non-cell object, starts with an empty list.
            var deviceControllers = (expectedOneDomainObject as ICell)?.DeviceControllers?.ToList() ?? Enumerable.Empty<IDeviceController>().ToList();
            // The selected object itself is added too, as null when it is not a device controller;
            // for a cell with two controllers the list becomes [c1, c2, null].
            deviceControllers.Add(expectedOneDomainObject as IDeviceController);

            // Removes the null added above, so a cell yields only its controllers, a controller
            // yields just itself, and any other object yields an empty list.
            deviceControllers = deviceControllers.Where(c => c != null).ToList();
            // All deletions share one object-store transaction; EndUpdate is reached only when
            // every DeleteProperty call succeeded.
            using (OsTrans t = new OsTrans(ObjectStore, "ResetProjectHistoryRestore"))
            {
                deviceControllers.ForEach(delegate(IDeviceController controller)
                {
                    controller.DeleteProperty("RestoreHistory");
                });
                t.EndUpdate();
            }

            // Reported after the transaction ends; with an empty controller list the message still
            // appears but lists no names.
            DialogManager.ShowMessage(
                UiFramework.UIParent as System.Windows.Window,
                "Setting resetted on following controller(s):" + Environment.NewLine +
                string.Join(Environment.NewLine, deviceControllers.Select(c => c.DisplayName)),
                "Project history restore setting resetted",
                MessageType.Information,
                Answer.Ok);
        }

        private static CommandStates SaveMd5CommandState(object context, object[] parameters)
        {
            return CommandStates.Enabled;
        }

        private static CommandStates SignalProviderWatchWindowCommandState(object context, object[] parameters)
        {
            return CommandStates.Enabled;
        }

        private void AddOptionsUpdatedEventDemoHandler(object context, object[] parameters)
        {
            try
            {
                // An instance method because it needs the ObjectStore property to pass the
                // project-monitoring service to the handler.
                OptionsUpdateEventDemoHandler.AddOptionsUpdatedEventDemoHandler(ObjectStore.GetService<IProjectMonitoring>());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void AddOptionsUpdatingEventDemoHandler(object context, object[] parameters)
        {
            try
            {
                // Same as the "updated" variant, but attaches the handler for the updating event.
                OptionsUpdateEventDemoHandler.AddOptionsUpdatingEventDemoHandler(ObjectStore.GetService<IProjectMonitoring>());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void BackToModel()
        {
            // Without an open cell there is nothing to convert, so the command returns silently.
            if (AtomsServices.TheCell == null)
            {
                return;
            }

            if (AtomsServices.TheCell.DeviceControllers == null || !AtomsServices.TheCell.DeviceControllers.Any())
            {
                return;
            }

            // Only the first device controller of the cell is used. The checks above ensure the
            // list has at least one entry.
            IDeviceController controller = AtomsServices.TheCell.DeviceControllers[0];

            // Uses "as" so a missing or mismatched factory becomes null and is reported by the
            // exception below.
            IMadaServicesFactory madaServicesFactory = GetService(typeof(IMadaServicesFactory)) as IMadaServicesFactory;

            if (madaServicesFactory == null)
            {
                // Unlike the dialog-based commands, this exception is not caught here and
                // propagates to the caller.
                throw new ServiceNotFoundException("IMadaServicesFactory");
            }

            // Mada services are created for that controller only; other controllers of the cell
            // are not touched.
            madaServicesFactory.GetMadaServices(controller).BackToModel();
        }

        private CommandStates CanConvertToToolhost()
        {
            // All returns true for an empty sequence, so an empty selection passes both checks and
            // enables the command.
            if (GetSelectedDomainObjects(UiFramework).All(o => o is IKinematicMachine))
            {
                // The selection is read again here; after the first check every item is a
                // kinematic machine, and each must also be a robot.
                if (GetSelectedDomainObjects(UiFramework).OfType<IKinematicMachine>().All(k => k.IsRobot))
                {
                    return CommandStates.Enabled;
                }
            }

            return CommandStates.Disabled;
        }

        private CommandStates CanCreatePatch()
        {
            // A UI selection that does not implement ISelectedObject disables the command instead
            // of throwing.
            ISelectedObject selectedObject = UiFramework.SelectedObject as ISelectedObject;

            if (selectedObject == null)
            {
                return CommandStates.Disabled;
            }

            IExternalFile file = selectedObject.SelectedObject as IExternalFile;

            if (file == null)
            {
                return CommandStates.Disabled;
            }

            // Only XML-manipulating external files whose ActionParameter ends with ".xml" qualify,
            // matching the extension swap done by CreateManifest; the comparison is
            // case-sensitive, so ".XML" disables the command.
            if (file.Manifest.AdditionType != ExternalFileAdditionType.XmlManipulate || !file.Manifest.ActionParameter.EndsWith(".xml"))
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        private CommandStates CanDefineCompatibility()
        {
            // Every selected object must be a physical object; as with All elsewhere, an empty
            // selection counts as satisfying the check.
            if (!GetSelectedDomainObjects(UiFramework).All(o => o is IPhysicalObject))
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        private CommandStates CanExecuteCatalogsToText(object context, object[] parameters)
        {
            return CommandStates.Enabled;
        }

        private CommandStates CanExecuteRobotEchangeCommand(object context, object[] parameters)
        {
            // Enabled only while no solution is open, so the command cannot run against an open
            // project.
            if (ObjectStore.Solution.IsOpen == false)
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }

        private CommandStates CanExportToCatalog(object context, object[] parameters)
        {
            // At least one domain object must be selected to export.
            if (GetSelectedDomainObjects(UiFramework).Count <= 0)
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        private CommandStates CanImportCatalog(object context, object[] parameters)
        {
            // This reads the lazy ObjectStore property, which resolves the service on first access.
            if (ObjectStore.Solution.IsOpen == false || ObjectStore.Solution.WorkingCatalog == null)
            {
                // Importing needs both an open solution and a working catalog on it; either
                // missing disables the command.
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }
    }
}
