namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    /// <summary>
    /// Represents a profinet communication DTM.  
    /// </summary>
    public interface IScriptingProfinetCommunicationDtm : IScriptingCommunicationDtm, IScriptingDeviceDtm, IReplaceProfinetDevice
    {
        /// <summary>
        /// Exports a profinet device including submodules, inputs, outputs and files for the specified filePath, and if recursive is chosen also for child devices.
        /// </summary>
        /// <param name="filePath">
        /// the absolute path to the directory where the file will be exported. (i.e. "C:\myDirectory"). File name is specified with a fixed format.
        /// </param>
        /// <param name="recursive">
        /// has to be chosen if all channels and submodules should be considered. Otherwise only direct submodules are considered.
        /// </param>
        void ExportConfiguration(string filePath, bool recursive);
    }
}
