/*
 * Wraps a KRL data module so it can be loaded from a device controller's archive, from a disk file
 * or from a string, edited through the IKrlDatModel members, and written back. Each load path
 * builds or parses a Krl.Module, sets State and InitializedFromFile (InitByString sets neither),
 * assigns ContainedKrlModule and then calls TransformConfigFromSyntax. Writing renders the module
 * with ToKrlDat for the controller version. It then passes the text through every registered post
 * processor in order and writes it with the encoding detected when the file was read. Path,
 * DeviceController, ObjectStore and ExistingFileExpected must be set before loading. The archive
 * file that is found or created is kept in a field, so later writes reuse it instead of adding a
 * new external file.
 */
namespace BelneVel.Krl.CodeGeneration
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Syritia.Archive;
    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.AtomsServices.Interfaces.CodeGeneration;
    using BelneVel.CoreUtil.IO;
    using BelneVel.Krl.CodeGeneration.Logging;
    using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;
    using BelneVel.Krl.Messenger;
    using BelneVel.Krl.Parsing;
    using BelneVel.Atoms.Device;
    using BelneVel.Krl.CodeGeneration.KrlDataTypes;
    using BelneVel.DeploymentPackage;

    public class KrlModuleModelWrapper : KrlModuleModelManager, IKrlDatModel, IFileModelWrapper
    {
        /// <summary>
        /// Run in insertion order on every write; each processor receives the previous one's
        /// output, so later processors see the earlier changes.
        /// </summary>
        private readonly IList<IPostProcessor> postProcessors = new List<IPostProcessor>();
        /// <summary>
        /// UTF-8 without a byte order mark that throws on invalid bytes; ReadAllModels replaces it
        /// with the encoding detected in the file, so a rewrite keeps the source encoding.
        /// </summary>
        private Encoding encoding = new UTF8Encoding(false, true);
        /// <summary>
        /// Null until LoadModel finds the controller file or the first WriteConfig creates it; the
        /// null check in WriteConfig decides whether a new external file must be added.
        /// </summary>
        private Syritia.Archive.IArchiveFile archiveFile;
        /// <summary>
        /// Scratch copy used by LoadModel and the stream-less WriteConfig; each deletes it in its
        /// finally block.
        /// </summary>
        private FileInfo tempFile;

        private readonly KrlModelLogger logger;

        /// <summary>
        /// Equivalent to passing true to the other constructor, which hands initPredDefined
        /// straight to the base manager.
        /// </summary>
        public KrlModuleModelWrapper()
            : this(true)
        {
        }

        public event EventHandler<MultipleWriteAccessEventArgs> MultipleWriteAccess;

        /// <summary>
        /// Logging of variable changes is on from the start; the logger is used only by
        /// VariableValueChanged.
        /// </summary>
        public KrlModuleModelWrapper(bool initPredDefined)
            : base(initPredDefined)
        {
            this.EnableLogging = true;
            this.logger = new KrlModelLogger();
        }

        public string CallingAssembly { get; set; }

        /// <summary>
        /// Untyped access to the parsed module; the setter casts, so assigning anything other than
        /// a Krl.Module (or null) throws InvalidCastException.
        /// </summary>
        public object ContainedModel
        {
            get { return this.ContainedKrlModule; }
            set { this.ContainedKrlModule = (Krl.Module)value; }
        }

        public IDeviceController DeviceController { get; set; }

        public bool EnableLogging { get; set; }

        public bool ExistingFileExpected { get; set; }

        /// <summary>
        /// Hides the base property and exposes the hasChanged field, which the loaders and
        /// InitByString set and a successful file write clears.
        /// </summary>
        public new bool HasChanged => this.hasChanged;

        public bool InitializedFromFile { get; set; }

        public IObjectStore ObjectStore { get; set; }

        public string Path { get; set; }

        public bool ReadOnlyMode { get; set; }

        public FileModelState State { get; set; }

        /// <summary>
        /// Processors cannot be removed, and adding the same one twice makes it run twice per
        /// write.
        /// </summary>
        public void AddPostProcessor(IPostProcessor postProcessor)
        {
            this.postProcessors.Add(postProcessor);
        }
        /// <summary>
        /// Replaces the module with one parsed from content and marks the model changed so the next
        /// write persists it; State and InitializedFromFile are left untouched, and the parse
        /// messages are not inspected here.
        /// </summary>
        public void InitByString(string content)
        {
            KrlModel result = new KrlModel(new MessageHandler());
            this.Reset();
            // GetFileName keeps the extension, e.g. Path "KRC:/R1/System/$config.dat" gives
            // "$config.dat", and the same string is used to add and to look up the module part.
            string module = System.IO.Path.GetFileName(this.Path);
            result.AddModulePart(content, module);
            this.ContainedKrlModule = result.GetModule(module);

            // Runs after the module is assigned, as in both loaders, so the base manager works on
            // the new module.
            this.TransformConfigFromSyntax();
            this.hasChanged = true;
        }

        /// <summary>
        /// If Path is found among DeviceController.ExternalFiles, the archive file is copied to the
        /// temp folder and parsed; otherwise an empty module named after Path is created, which
        /// counts as an error only when ExistingFileExpected is set. Exceptions other than
        /// InvalidOperationException are wrapped in one that names CallingAssembly, Path and the
        /// controller.
        /// </summary>
        public void LoadModel()
        {
            MessageHandler messageHandler = new MessageHandler();
            
            
            try
            {
                // Format into the the virtual path format used by the device controller.
                string searchPath = this.Path.Replace(":", string.Empty).ToLowerInvariant();
                string moduleName = System.IO.Path.GetFileNameWithoutExtension(this.Path);
                // The first suffix match wins; null means the controller has no such file.
                IExternalFile fileOnController = DeviceController.ExternalFiles.FirstOrDefault(ef => ef.ArchiveFolderPath.EndsWith(searchPath, StringComparison.InvariantCultureIgnoreCase));                

                Krl.Module krlModule;
                if (fileOnController == null)
                {
                    // The name is Path without extension in upper case, e.g. "$config" becomes
                    // "$CONFIG".
                    krlModule = new Krl.Module { Name = moduleName.ToUpperInvariant() };

                    this.InitializedFromFile = false;
                    if (!this.ExistingFileExpected)
                    {
                        // Init marks a new empty module; the first write will then add the file to
                        // the controller because archiveFile is still null.
                        this.State = FileModelState.Init;
                    }
                    else
                    {
                        this.State = FileModelState.NotExisting;
                        // Thrown inside the try block, so the InvalidOperationException handler
                        // rethrows it unchanged and State stays NotExisting.
                        throw new InvalidOperationException("The file " + moduleName + " could not be found in the device controller's files.");
                    }
                }
                else
                {
                    this.archiveFile = ExternalFilesUtilities.GetArchiveFile(fileOnController, this.ObjectStore);
                    this.tempFile = new FileInfo(System.IO.Path.Combine(ApplicationPaths.TempPath, this.archiveFile.Name));
                    // The archive content is parsed from this local copy, which the finally block
                    // deletes on both success and failure.
                    this.archiveFile.Copy(this.tempFile, false, true);
                    krlModule = this.InitFromFile(moduleName.ToUpperInvariant(), this.tempFile.FullName, messageHandler);
                }                
                             
                this.ContainedKrlModule = krlModule;
                this.TransformConfigFromSyntax();
            }
            catch (InvalidOperationException)
            {
                // Only Init is turned into Error; any other state, such as the NotExisting set
                // above, is left as it was.
                if (this.State == FileModelState.Init)
                {
                    this.State = FileModelState.Error;
                }

                throw;
            }
            catch (Exception e)
            {
                this.State = FileModelState.Error;
                // Every other exception is wrapped with the caller, path and controller name; the
                // original remains the InnerException.
                throw new InvalidOperationException("Assembly " + this.CallingAssembly + " tried to get a Model for " + this.Path + " on Controller " + this.DeviceController.DisplayName + " but the File could not be opened.", e);
            }
            finally
            {
                // Does nothing when tempFile is null, which is the case when no copy was made in
                // this or an earlier call.
                this.tempFile?.Delete();
            }
        }

        /// <summary>
        /// Applies the same found/not-found rules as LoadModel but reads filePath directly, with no
        /// archive file or temp copy; the module name still comes from Path, not from filePath.
        /// </summary>
        public void LoadModelFromDisk(string filePath)
        {
            MessageHandler messageHandler = new MessageHandler();
            // GetFileNameWithoutExtension returns null for a null Path, and the fallback keeps
            // ToUpperInvariant below from throwing.
            string moduleName = System.IO.Path.GetFileNameWithoutExtension(this.Path) ?? string.Empty;            
            
            try
            {
                Krl.Module krlModule;
                FileInfo file = new FileInfo(filePath);
                if (!file.Exists)
                {
                    krlModule = new Krl.Module { Name = moduleName.ToUpperInvariant() };

                    this.InitializedFromFile = false;
                    if (!this.ExistingFileExpected)
                    {
                        this.State = FileModelState.Init;
                    }
                    else
                    {
                        this.State = FileModelState.NotExisting;
                        // Thrown without a message; the handler below rethrows it as is, keeping
                        // State NotExisting.
                        throw new InvalidOperationException();
                    }
                }
                else
                {                    
                    krlModule = this.InitFromFile(moduleName.ToUpperInvariant(), file.FullName, messageHandler);
                }

                this.ContainedKrlModule = krlModule;
                this.TransformConfigFromSyntax();
            }
            catch (InvalidOperationException)
            {
                // Only Init becomes Error, as in LoadModel.
                if (this.State == FileModelState.Init)
                {
                    this.State = FileModelState.Error;
                }

                throw;
            }
            catch (Exception e)
            {
                this.State = FileModelState.Error;
                // Wrapped with caller and path only, since no controller is involved in this path.
                throw new InvalidOperationException("Assembly " + this.CallingAssembly + " tried to get a Model for " + this.Path + " but the File was not present", e);
            }
        }

        /// <summary>
        /// Creates the controller file on first write, renders the module into a temp file, then
        /// copies it into the archive. Exceptions are passed on, and the changed flag is cleared
        /// only after a successful write.
        /// </summary>
        void IFileModelWrapper.WriteConfig()
        {
            try
            {
                if (this.ContainedKrlModule == null)
                {
                    // There is no Module to be written.
                    return;
                }

                // First write of a model that was not loaded from the controller: an external file
                // is added under DeviceController, and its archive file is stored so later writes
                // copy into it.
                if (this.archiveFile == null)
                {
                    var elementType = KrcTargetHelper.GetElementType(this.Path);
                    var manifest = this.GetManifest(elementType);

                    // The command comes from the ObjectStore's ICommandProvider; its properties
                    // must be set before Execute, and CreatedFile is read only after Execute.
                    var addFileCommand = this.ObjectStore.GetService<ICommandProvider>().GetCommand<IAddExternalFileCommand>();
                    addFileCommand.Manifest = manifest;
                    addFileCommand.ArchiveFolderPath = this.Path;
                    addFileCommand.Parent = this.DeviceController;
                    addFileCommand.Execute();
                    this.archiveFile = ExternalFilesUtilities.GetArchiveFile(addFileCommand.CreatedFile, this.ObjectStore);
                }

                // A fresh GUID-named file on each write; the StreamWriter opens it with append
                // false, so it starts empty.
                this.tempFile = new FileInfo(GetTempFileName());
                using (StreamWriter dataWriter = new StreamWriter(this.tempFile.FullName, false, this.encoding))
                {
                    // Falls back to DefaultControllerVersion when ControllerVersion is null.
                    var controllerVersion = this.ControllerVersion ?? DefaultControllerVersion;
                    var content = this.ContainedKrlModule.ToKrlDat(controllerVersion);
                    // Aggregate threads the text through the processors: with A then B registered,
                    // the written text is B.Process(A.Process(content)); with none, the rendered
                    // text is written unchanged.
                    content = this.postProcessors.Aggregate(content, (current, postProcessor) => postProcessor.Process(current));
                    dataWriter.Write(content);
                }

                ExternalFilesUtilities.CopyFiles(this.tempFile, this.archiveFile);
                this.hasChanged = false;
            }
            finally
            {
                // Deletes the temp file even when rendering or the copy into the archive fails.
                this.tempFile?.Delete();
            }
        }

        /// <summary>
        /// Renders and post-processes exactly like the file overload but writes to the given
        /// stream; the archive is not touched and hasChanged is not cleared. Disposing the
        /// StreamWriter also disposes the caller's stream.
        /// </summary>
        void IFileModelWrapper.WriteConfig(Stream stream)
        {
            if (this.ContainedKrlModule == null)
            {
                // There is no Module to be written.
                return;
            }

            using (StreamWriter dataWriter = new StreamWriter(stream, this.encoding))
            {
                var controllerVersion = this.ControllerVersion ?? DefaultControllerVersion;
                var content = this.ContainedKrlModule.ToKrlDat(controllerVersion);
                content = this.postProcessors.Aggregate(content, (current, postProcessor) => postProcessor.Process(current));
                dataWriter.Write(content);
            }
        }

        /// <summary>
        /// The base handler always runs first; a change is logged only when PreLoad is false,
        /// logging is enabled and the sender is a KrlVariableBaseClass. A null DeviceController is
        /// logged with placeholder text instead of a display name.
        /// </summary>
        protected override void VariableValueChanged(object sender, EventArgs e)
        {
            base.VariableValueChanged(sender, e);
            if (!PreLoad && sender is KrlVariableBaseClass && this.EnableLogging)
            {
                this.logger.WriteVariableChanged(this.CallingAssembly, ((KrlVariableBaseClass)sender).Name, this.Path, this.DeviceController == null ? "There is no controller!" : this.DeviceController.DisplayName);
            }
        }

        /// <summary>
        /// A path containing $custom.dat, $machine.dat, $config.dat or $robcor.dat in any case gets
        /// DataOnlyForReconfiguration, and every other path gets Updated. E.g.
        /// "KRC:/R1/Mada/$MACHINE.DAT" matches, while "KRC:/R1/Program/main.dat" does not.
        /// </summary>
        private ExternalFileManifest GetManifest(KrcElementType elementType)
        {
            var additionType = ExternalFileAdditionType.Updated;
            if (this.Path.ToLowerInvariant().Contains("$custom.dat")
                || this.Path.ToLowerInvariant().Contains("$machine.dat")
                || this.Path.ToLowerInvariant().Contains("$config.dat")
                || this.Path.ToLowerInvariant().Contains("$robcor.dat"))
            {
                additionType = ExternalFileAdditionType.DataOnlyForReconfiguration;
            }

            return KrcTargetHelper.GetElementManifest(elementType, this.Path, BelneVel.DeploymentPackage.Action.Install, BelneVel.DeploymentPackage.Action.Nothing, BelneVel.DeploymentPackage.Action.Nothing, additionType);
        }

        /// <summary>
        /// Parses the file and throws through ThrowIfErrors when the handler reports errors. It
        /// then marks the model Existing and loaded from file, and flags it changed when the module
        /// needs a rewrite.
        /// </summary>
        private Krl.Module InitFromFile(string name, string path, MessageHandler messageHandler)
        {
            KrlModel containedKrlModel = this.ReadAllModels(messageHandler, path);
            messageHandler.ThrowIfErrors();
            // The module part was registered under the full file path in ReadAllModels, so the
            // same path is the lookup key here.
            Krl.Module krlModule = containedKrlModel.GetModule(path);
            // A module without a name gets the one derived from Path and is flagged changed so
            // that name is written back.
            if (krlModule.Name == string.Empty)
            {
                krlModule.Name = name;
                this.hasChanged = true;
            }

            this.State = FileModelState.Existing;
            this.InitializedFromFile = true;

            // If the data model has any errors, we assume that it was not valid and thus "change" it by ensuring a rewrite and a reformat of file.
            if (messageHandler.CountErrors > 0 || krlModule.DeclarationList.Items.Count <= 0)
            {
                this.hasChanged = true;
            }

            return krlModule;
        }

        /// <summary>
        /// Reads the whole file and stores the detected encoding in the encoding field, so later
        /// writes reuse it; the content is registered under filePath.
        /// </summary>
        private KrlModel ReadAllModels(MessageHandler messageHandler, string filePath)
        {
            KrlModel containedKrlModel = new KrlModel(messageHandler);
            string fileContent;
            using (var fileInfo = File.OpenRead(filePath))
            {                
                fileContent = EncodedStreamReader.ReadAll(fileInfo, out this.encoding);
            }
            containedKrlModel.AddModulePart(fileContent, filePath);

            return containedKrlModel;
        }

        /// <summary>
        /// Creates an empty file named by a 32-digit GUID (format "N") in the temp folder so the
        /// path exists before it is written to.
        /// </summary>
        private static string GetTempFileName()
        {
            var file = System.IO.Path.Combine(ApplicationPaths.TempPath, Guid.NewGuid().ToString("N"));

            if (!File.Exists(file))
            {
                File.Create(file).Dispose();
            }

            return file;
        }

        /// <summary>
        /// This and the explicit IKrlDatModel members below forward to the base manager, so callers
        /// reach them through the interface.
        /// </summary>
        bool IKrlDatModel.IsPublic
        {
            get
            {
                return base.IsPublic;
            }

            set
            {
                base.IsPublic = value;
            }
        }

        KrlSignalClass IKrlDatModel.CreateSignal(string signalName)
        {
            return base.CreateSignal(signalName);
        }

        KrlSignalClass IKrlDatModel.CreateSignal(string signalName, SignalType signalType, SignalDirection signalDirection, int startIndex)
        {
            return base.CreateSignal(signalName, signalType, signalDirection, startIndex);
        }

        KrlSignalClass IKrlDatModel.CreateSignal(string signalName, SignalType signalType, SignalDirection signalDirection, int startIndex, int endIndex)
        {
            return base.CreateSignal(signalName, signalType, signalDirection, startIndex, endIndex);
        }

        KrlChannelClass IKrlDatModel.CreateChannel(string channelName, string predefinedChannelName, string variableName)
        {
            return base.CreateChannel(channelName, predefinedChannelName, variableName);
        }

        KrlExtClass IKrlDatModel.CreateExt(string variableName, KrlExtParameter[] values)
        {
            return base.CreateExt(variableName, values);
        }

        KrlExtClass IKrlDatModel.CreateExtFct<T>(string typeName, string extName, KrlExtParameter[] parameters)
        {
            return base.CreateExtFct<T>(typeName, extName, parameters);
        }

        KrlExtClass IKrlDatModel.CreateExtFct<T>(string extName, KrlExtParameter[] parameters)
        {
            return base.CreateExtFct<T>(extName, parameters);
        }

        KrlExtClass IKrlDatModel.CreateExtFct<T, TU>(string extName, KrlExtParameter[] parameters)
        {
            return base.CreateExtFct<T, TU>(extName, parameters);
        }

        KrlArrayClass<T> IKrlDatModel.CreateArray<T>(string variableName, string typename, int firstDimLength, int[] arrayLengths)
        {
            return base.CreateArray<T>(variableName, typename, firstDimLength, arrayLengths);
        }

        KrlArrayClass<T> IKrlDatModel.CreateArray<T>(string variableName, int firstDimLength, int[] arrayLengths)
        {
            return base.CreateArray<T>(variableName, firstDimLength, arrayLengths);
        }

        void IKrlDatModel.SetVariable(string variableName, string value)
        {
            base.SetVariable(variableName, value);
        }

        void IKrlDatModel.SetVariable(string variableName, string value, int length)
        {
            base.SetVariable(variableName, value, length);
        }

        void IKrlDatModel.SetVariable(string variableName, bool value)
        {
            base.SetVariable(variableName, value);
        }

        KrlIntegerClass IKrlDatModel.SetVariable(string variableName, int value)
        {
            return base.SetVariable(variableName, value);
        }

        void IKrlDatModel.SetVariable(string variableName, char value)
        {
            base.SetVariable(variableName, value);
        }

        void IKrlDatModel.SetVariable(string variableName, double value)
        {
            base.SetVariable(variableName, value);
        }

        void IKrlDatModel.CreateStructType(string typename, KrlVariableBaseClass[] structMembers)
        {
            base.CreateStructType(typename, structMembers);
        }

        KrlStructClass IKrlDatModel.CreateStructFromType(string variableName, KrlStructClass template, bool isDeclaration)
        {
            return base.CreateStructFromType(variableName, template, isDeclaration);
        }

        KrlStructClass IKrlDatModel.CreateStructFromType(string typename, string variableName, bool isDeclaration)
        {
            return base.CreateStructFromType(typename, variableName, isDeclaration);
        }

        KrlStructClass IKrlDatModel.CreateStruct(string typename, string variableName, KrlVariableBaseClass[] structMembers)
        {
            return base.CreateStruct(typename, variableName, structMembers);
        }

        KrlPosClass IKrlDatModel.CreatePos(string variableName)
        {
            return base.CreatePos(variableName);
        }

        KrlE6PosClass IKrlDatModel.CreateE6Pos(string variableName)
        {
            return base.CreateE6Pos(variableName);
        }

        KrlAxisClass IKrlDatModel.CreateAxis(string variableName)
        {
            return base.CreateAxis(variableName);
        }

        KrlE6AxisClass IKrlDatModel.CreateE6Axis(string variableName)
        {
            return base.CreateE6Axis(variableName);
        }

        KrlFrameClass IKrlDatModel.CreateFrame(string variableName)
        {
            return base.CreateFrame(variableName);
        }

        void IKrlDatModel.SetEnumValue(string variableName, string value)
        {
            base.SetEnumValue(variableName, value);
        }

        void IKrlDatModel.SetEnumValue(string variableName, KrlCharArrayClass value)
        {
            base.SetEnumValue(variableName, value);
        }

        KrlEnumerationClass IKrlDatModel.CreateEnumType(string typename, string[] enumMembers)
        {
            return base.CreateEnumType(typename, enumMembers);
        }

        KrlEnumerationClass IKrlDatModel.CreateEnum(string typeName, string variableName, string[] enumMembers)
        {
            return base.CreateEnum(typeName, variableName, enumMembers);
        }

        KrlEnumerationClass IKrlDatModel.CreateEnumFromType(string typeName, string variableName)
        {
            return base.CreateEnumFromType(typeName, variableName);
        }

        KrlEnumerationClass IKrlDatModel.CreateEnumFromType(string typeName, string variableName, bool isDeclaration)
        {
            return base.CreateEnumFromType(typeName, variableName, isDeclaration);
        }

        void IKrlDatModel.DeleteVariable<T>(string variableName)
        {
            base.DeleteVariable<T>(variableName);
        }

        void IKrlDatModel.DeleteVariable(string variableName)
        {
            base.DeleteVariable(variableName);
        }

        T IKrlDatModel.GetVariable<T>(string variableName)
        {
            return base.GetVariable<T>(variableName);
        }

        bool IKrlDatModel.VariableExists<T>(string variableName)
        {
            return base.VariableExists<T>(variableName);
        }

        bool IKrlDatModel.VariableExists(string variableName)
        {
            return base.VariableExists(variableName);
        }

        IList<T> IKrlDatModel.GetVariablesOfType<T>()
        {
            return base.GetVariablesOfType<T>();
        }

        /// <summary>
        /// Custom types are checked first, so a custom type hides a predefined one with the same
        /// name, and predefined types are skipped when that dictionary is null. An unknown name
        /// yields null, and so does a found type that is not a T, through the as cast.
        /// </summary>
        T IKrlDatModel.GetKrlType<T>(string name)
        {
            KrlComposedCustomTypeClass type;
            if (this.CustomTypesDictionary.TryGetValue(name, out type) || (this.PredefinedTypesDictionary != null && this.PredefinedTypesDictionary.TryGetValue(name, out type)))
            {
                return type as T;
            }

            return null;
        }
    }
}
