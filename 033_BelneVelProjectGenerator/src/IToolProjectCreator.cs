using System;

using BelneVel.Atoms.Device;

namespace BelneVel.ProjectGenerator
{
    /// <summary>
    ///     Generator-set for a basic Tool Implementation
    /// </summary>
    internal interface IToolProjectCreator : IDisposable
    {
        /// <summary>
        /// The controller must be set before Dispose, which is where some creators write their
        /// result.
        /// </summary>
        IDeviceController Controller { get; set; }
        void CreateProject();
    }
}
