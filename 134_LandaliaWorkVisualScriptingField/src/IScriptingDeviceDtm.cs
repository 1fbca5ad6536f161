using System.Collections.Generic;
using Syritia.Fdt.Container;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    /// <summary>
    /// Represents a device with a view (bitmap and name) or a driver/device converter.
    /// </summary>
    /// <remarks>
    /// A DeviceDtm as a project node in the WorkVisual project structure.
    /// </remarks>
    public interface IScriptingDeviceDtm : IReplaceProfinetDevice
    {
        /// <summary>
        /// Returns the display name.
        /// </summary>
        /// <remarks>
        /// This is the name that is shown in the WorkVisual project structure.
        /// </remarks>
        string DisplayName { get; set; }

        /// <summary>
        /// Raw proxy underneath this wrapper. Replace and the signal lookups pass it on to the DTM
        /// layer.
        /// </summary>
        IDtmProxy InternalDtmProxy { get; }

        /// <summary>
        /// Returns the original name. For example "Beckhoff CX-1010"
        /// </summary>
        string OriginalName { get; }

        /// <summary>
        /// Returns the system tag.
        /// </summary>
        string SystemTag { get; }

        /// <summary>
        /// Exports the device description .xml file (eg. EtherCAT ESI file or profinet .gsdml file).
        /// </summary>
        string ExportDeviceDescription(string directory);

        /// <summary>
        /// Exports the parameters of this device as an xml string, e.g. to save a preset
        /// </summary>
        ///<returns>the parameters string</returns>
        string GetParametersAsString();

        /// <summary>
        /// Imports an xml string to set the parameters of the device, e.g. to restore a preset
        /// </summary>
        void SetParameters(string parametersXml);
    }

    /// <summary>
    /// Members that only work on Profinet devices. Other device types return an empty list or
    /// throw.
    /// </summary>
    public interface IReplaceProfinetDevice
    {
        /// <summary>
        /// Returns all profinet devices, which can be used to replace this one, respecting compatibility rules.
        /// </summary>
        /// <remarks>Profinet specific, can only be called on profinet devices</remarks>
        IEnumerable<IScriptingDeviceDtm> GetDevicesToReplaceWith();

        /// <summary>
        /// Profinet specific, can only be called on profinet devices
        /// </summary>
        IScriptingDeviceDtm Replace(IScriptingDeviceDtm newDevice);
    }
}
