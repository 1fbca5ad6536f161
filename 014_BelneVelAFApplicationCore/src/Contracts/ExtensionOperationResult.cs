namespace BelneVel.AFApplicationCore.Contracts
{
    using System;
    using Syritia.Components;
    using BelneVel.AFApplicationCore.ExtensionHandling.DataContracts;
    using JetBrains.Annotations;

    /// <summary>
    /// Provides the result of the operations such as install and uninstall.
    /// </summary>
    /// <remarks>
    /// This is a flags attribute which allows \c only the compinations NotInstalled|NeedRestart,
    /// UnInstalled|NeedRestart and also sigle options.
    /// </remarks>
    [Flags]
    public enum ExtensionOperationResult
    {
        /// <summary>
        /// Nothing happens.
        /// </summary>
        None = 0,

        /// <summary>
        /// The extension successfully installed.
        /// </summary>
        Installed = 1,

        /// <summary>
        /// The extension not installed.
        /// </summary>
        NotInstalled = 1 << 1,

        /// <summary>
        /// The extension successfully uninstalled.
        /// </summary>
        UnInstalled = 1 << 2,

        /// <summary>
        /// Restart needed.
        /// </summary>
        NeedRestart = 1 << 12,

        /// <summary>
        /// The loaded extension takes effect after a restart; the same as <see cref="NeedRestart"/>.
        /// </summary>
        RestartRequired = NeedRestart,
    }
}
