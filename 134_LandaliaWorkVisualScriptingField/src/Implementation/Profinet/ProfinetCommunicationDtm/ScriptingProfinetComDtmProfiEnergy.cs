/*
 * Gives scripts the ProfiEnergy settings of the wrapped Profinet communication DTM. There is one
 * enable flag and three kinds of time: minimum length of stay, time to operate and time to pause.
 * Each kind comes in variants suffixed 1, 2 and 254. Every property passes straight through to the
 * DTM member of the same name, so values are neither converted nor range-checked here, and a write
 * is visible at once through the DTM.
 */
using Landalia.WorkVisual.Scripting.FieldbusConfiguration.Interfaces.Profinet.ProfinetCommunicationDtm;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation.Profinet.ProfinetCommunicationDtm
{
    /// <summary>
    /// Public, unlike the internal communication-settings wrapper, so code outside the assembly can
    /// also construct it around a DTM instance.
    /// </summary>
    public class ScriptingProfinetComDtmProfiEnergy : IScriptingProfinetComDtmProfiEnergy
    {
        /// <summary>
        /// Every accessor reads and writes this one DTM. The constructor does not check for null,
        /// so a null fails only on the first property access.
        /// </summary>
        private readonly BelneVel.Dtms.Profinet.ProfinetCommunicationDtm profinetComDtm;

        public ScriptingProfinetComDtmProfiEnergy(BelneVel.Dtms.Profinet.ProfinetCommunicationDtm profinetComDtm)
        {
            this.profinetComDtm = profinetComDtm;
        }

        public bool EnableProfiEnergy
        {
            get => this.profinetComDtm.EnableProfiEnergy;
            set => this.profinetComDtm.EnableProfiEnergy = value;
        }

        /// <summary>
        /// The uint is passed through unchanged, so the unit and any valid range are whatever the
        /// DTM property applies.
        /// </summary>
        public uint ProfiEnergyTimeMinLengthOfStay1
        {
            get => this.profinetComDtm.ProfiEnergyTimeMinLengthOfStay1;
            set => this.profinetComDtm.ProfiEnergyTimeMinLengthOfStay1 = value;
        }

        public uint ProfiEnergyTimeMinLengthOfStay2
        {
            get => this.profinetComDtm.ProfiEnergyTimeMinLengthOfStay2;
            set => this.profinetComDtm.ProfiEnergyTimeMinLengthOfStay2 = value;
        }

        public uint ProfiEnergyTimeMinLengthOfStay254
        {
            get => this.profinetComDtm.ProfiEnergyTimeMinLengthOfStay254;
            set => this.profinetComDtm.ProfiEnergyTimeMinLengthOfStay254 = value;
        }

        public uint ProfiEnergyTimeToOperate1
        {
            get => this.profinetComDtm.ProfiEnergyTimeToOperate1;
            set => this.profinetComDtm.ProfiEnergyTimeToOperate1 = value;
        }

        public uint ProfiEnergyTimeToOperate2
        {
            get => this.profinetComDtm.ProfiEnergyTimeToOperate2;
            set => this.profinetComDtm.ProfiEnergyTimeToOperate2 = value;
        }

        public uint ProfiEnergyTimeToOperate254
        {
            get => this.profinetComDtm.ProfiEnergyTimeToOperate254;
            set => this.profinetComDtm.ProfiEnergyTimeToOperate254 = value;
        }

        public uint ProfiEnergyTimeToPause1
        {
            get => this.profinetComDtm.ProfiEnergyTimeToPause1;
            set => this.profinetComDtm.ProfiEnergyTimeToPause1 = value;
        }

        public uint ProfiEnergyTimeToPause2
        {
            get => this.profinetComDtm.ProfiEnergyTimeToPause2;
            set => this.profinetComDtm.ProfiEnergyTimeToPause2 = value;
        }

        public uint ProfiEnergyTimeToPause254
        {
            get => this.profinetComDtm.ProfiEnergyTimeToPause254;
            set => this.profinetComDtm.ProfiEnergyTimeToPause254 = value;
        }
    }
}
