namespace BelneVel.RoboTeam.Interfaces
{
    using System;
    using System.IO;

    using JetBrains.Annotations;

    using BelneVel.Atoms.Device;
    using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

    /// <summary>
    /// Define an interface for the KNet object.
    /// </summary>
    public interface IKnetModel
    {
        /// <summary>
        /// Gets the KNet element.
        ///     <para>
        ///         The Knet is based on the element types from StPLC_ElementClasses.
        ///     </para>
        /// </summary>
        object Knet { get; }

        /// <summary>
        /// Gets or sets a value indicating whether is VLan active.
        /// </summary>
        bool VLanActive { get; set; }

        /// <summary>
        /// Execute the functionality to add controller to Knet.
        ///     Obsolete, use the Controller- OverLoad.
        /// </summary>
        /// <param name="controller">Current controller.</param>
        /// <param name="realTimeIp">IP of the RT Port this controller uses.</param>
        /// <param name="nonRealTimeIp">IP of the NRT Port this controller uses.</param>
        /// <param name="isLocalHost">Is current controller the local host one.</param>
        [Obsolete]
        void AddController(IDeviceController controller, string realTimeIp, string nonRealTimeIp, bool isLocalHost = false);

        /// <summary>
        /// Adds a controller to KNet.
        /// </summary>
        /// <param name="controller">Current controller.</param>
        /// <param name="isLocalHost">Is current controller the local host one.</param>
        void AddController(Controller controller, bool isLocalHost = false);

        /// <summary>
        /// Get the Local Non Real Time Address.
        /// </summary>
        /// <returns>The Local Non Real Time Address.</returns>
        string GetLocalNonRealTimeAddress();

        /// <summary>
        /// Get Local Real Time Address.
        /// </summary>
        /// <returns>The Local Real Time Address.</returns>
        string GetLocalRealTimeAddress();

        /// <summary>
        /// Write the KNet to file.
        /// </summary>
        /// <param name="path">Path of the file.</param>
        void WriteToFile(string path);

        /// <summary>
        /// Read an existing KNet from stream.
        /// </summary>
        /// <param name="stream">Source stream.</param>
        void Read([NotNull] Stream stream);
    }
}
