using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Simulation;
using BelneVel.KrlController.Core;
using System;

namespace LanviTix.Programming.Online.KrlController
{
    /// <summary>
    /// Specific interface to operate online KRL controllers.
    /// </summary>
    /// <seealso cref="BelneVel.KrlController.Core.IKrlController" />
    /// <seealso cref="System.IDisposable" />
    public interface IKrlOnlineController : IKrlController, IDisposable
    {
        /// <summary>
        /// Gets a value indicating whether the connection targets a simulation controller.
        /// </summary>
        /// <value>
        ///   Reports true until the controller is connected (this is, during connection process). Once
        ///   the connection is established the value always indicates if
        ///   the controller has been signed for simulation or not.
        /// </value>
        bool IsSimulationEnvironment { get; }

        /// <summary>
        /// Gets the KrlController file system.
        /// </summary>
        IOnlineKrlFileSystem FileSystem { get; }

        /// <summary>
        /// Provides a context for working with simulation cycles
        /// </summary>
        ISimulationOperationContext OperationContext { get; }
    }
}
