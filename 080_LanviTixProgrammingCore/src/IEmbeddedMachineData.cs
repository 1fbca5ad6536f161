using System.IO;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Defines a source provider for embedded machine data.
    /// </summary>
    public interface IEmbeddedMachineData
    {
        /// <summary>
        /// Gets a value indicating whether or not embedded machine data could be provided.
        /// 
        /// <note type="warning">
        /// It can cause an exception to invoke Open() kif MachineDataExists is false.
        /// </note>
        /// </summary>
        bool MachineDataExists { get; }

        /// <summary>
        /// Opens a stream to the embedded machine data.
        /// </summary>
        /// <returns>If MachineDataExists returns false, then the return value will be null.</returns>
        Stream Open();

        /// <summary>
        /// Gets or sets a value indicating whether or not to prefer embedded machine data over
        /// embedded machine data definitions.
        /// </summary>
        bool PreferEmbeddedMachineData { get; set; }
    }
}
