namespace BelneVel.AtomsServices.Interfaces.CodeGeneration
{
    using System;

    using BelneVel.Atoms.Device;

    using Syritia.ObjectStore;

    /// <summary>
    /// The load outcome read through State; Empty is 0, which is the enum default.
    /// </summary>
    public enum FileModelState
    {
        Empty,
        Loaded,
        ParseError,
        FileNotFound,
        Init,
        Existing,
        NotExisting,
        Error,
        Broken,
        // Name used by the MadaConfiguration code.
        Prefilled
    }

    /// <summary>
    /// Wraps one file's model together with its path, device controller and object store.
    /// </summary>
    public interface IFileModelWrapper
    {
        event EventHandler<MultipleWriteAccessEventArgs> MultipleWriteAccess;

        /// <summary>
        /// Get or sets the model of the <see cref="IFileModelWrapper"/>
        /// </summary>
        object ContainedModel { get; set; }

        /// <summary>
        /// The specified file path of the wrapper.
        /// </summary>
        string Path { get; set; }

        /// <summary>
        /// The specified <see cref="IDeviceController"/> of the wrapper.
        /// </summary>
        IDeviceController DeviceController { get; set; }

        /// <summary>
        /// The specified <see cref="IObjectStore"/> of the wrapper.
        /// </summary>
        IObjectStore ObjectStore { get; set; }

        /// <summary>
        /// Determines if the file of the wrapper changed.
        /// </summary>
        bool HasChanged { get; }

        /// <summary>
        /// Determines if the file model was created from an existing file.
        /// </summary>
        bool InitializedFromFile { get; }

        /// <summary>
        /// The read only mode of the wrapper.
        /// </summary>
        bool ReadOnlyMode { get; set; }

        /// <summary>
        /// The assembly name of the caller.
        /// </summary>
        string CallingAssembly { get; set; }

        /// <summary>
        /// Determins the state of the file model.
        /// Note : Works only after a <see cref="LoadModel"/> call.
        /// </summary>
        FileModelState State { get; }

        /// <summary>
        /// Flags if a file on specified path is expected.
        /// Reported Errors as <see cref="FileNotFoundException"/>
        /// are only thrown when this property is true.
        /// </summary>
        bool ExistingFileExpected { get; set; }

        /// <summary>
        /// Parameterless load; the overload below takes its path explicitly instead.
        /// </summary>
        void LoadModel();
        void LoadModelFromDisk(string path);

        /// <summary>
        /// Initializes the <see cref="IFileModelWrapper"/> by a string representation.
        /// </summary>
        /// <remarks>
        /// Override this method to implement your own initialization logic.
        /// </remarks>
        /// <param name="content"></param>
        void InitByString(string content);

        /// <summary>
        /// Parameterless write; the Stream overload below writes to a caller-supplied stream
        /// instead.
        /// </summary>
        void WriteConfig();

        /// <summary>
        /// Writes the specified config to the passed stream.
        /// </summary>
        void WriteConfig(System.IO.Stream stream);

        /// <summary>
        /// Post-processors are added one at a time; each one is itself an IPostProcessorStep that
        /// maps a string to a string.
        /// </summary>
        void AddPostProcessor(IPostProcessor postProcessor);
    }
}
