/*
 * The script contract for ProfiEnergy settings: an enable flag and nine read-write uint times,
 * three kinds each suffixed 1, 2 and 254.
 */
namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Interfaces.Profinet.ProfinetCommunicationDtm
{
    public interface IScriptingProfinetComDtmProfiEnergy
    {
        bool EnableProfiEnergy { get; set; }

        /// <summary>
        /// Because the type is uint, negative times cannot be expressed.
        /// </summary>
        uint ProfiEnergyTimeMinLengthOfStay1 { get; set; }

        uint ProfiEnergyTimeMinLengthOfStay2 { get; set; }

        uint ProfiEnergyTimeMinLengthOfStay254 { get; set; }

        uint ProfiEnergyTimeToOperate1 { get; set; }

        uint ProfiEnergyTimeToOperate2 { get; set; }

        uint ProfiEnergyTimeToOperate254 { get; set; }

        uint ProfiEnergyTimeToPause1 { get; set; }

        uint ProfiEnergyTimeToPause2 { get; set; }

        uint ProfiEnergyTimeToPause254 { get; set; }
    }
}
