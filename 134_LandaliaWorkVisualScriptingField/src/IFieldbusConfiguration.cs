using System.Collections.Generic;
using JetBrains.Annotations;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    /// <summary>
    /// Entry point for scripts to reach the communication DTMs. The list getters never return null.
    /// </summary>
    public interface IFieldbusConfiguration : IScriptingObject
    {
        /// <summary>
        /// Returns the list of all communication dtms of any type ( EtherCAT / Profinet / DeviceNet ...)
        /// </summary>
        [NotNull]
        IList<IScriptingCommunicationDtm> GetCommunicationDtms();

        /// <summary>
        /// Returns the list of all communication dtms of type EtherCAT
        /// </summary>
        [NotNull]
        IList<IScriptingEtherCatCommunicationDtm> GetEtherCatCommunicationDtms();

        /// <summary>
        /// Returns the list of all communication dtms of type Profinet
        /// </summary>
        [NotNull]
        IList<IScriptingProfinetCommunicationDtm> GetProfinetCommunicationDtms();

        /// <summary>
        /// Save the fieldbus configuration. To undo changes do not call this method.
        /// </summary>
        void Save();

        /// <summary>
        /// Imports a KPNX file. The root device of this file will be used to create AX1 and IRT1 subnodes in the Profinet subtree of the fieldbus configuraton.
        /// </summary>
        /// <param name="kpnxFilePath">The path to the imported KPNX file.</param>
        /// <param name="setDisplayName">If this is true, the display name of the Axis and Controller will be set accordingly. Otherwise the default display names will be used.</param>
        void ImportProfinetConfiguration(string kpnxFilePath, bool setDisplayName);
    }
}
