using BelneVel.Dtms.Base.Attributes;

namespace BelneVel.Dtms.Profinet
{
    /// <summary>
    /// Settings of the controller's PROFINET device that the fieldbus configuration scripting API (134) sets.
    /// </summary>
    public partial class ProfinetCommunicationDtm
    {
        private bool diagnosticBitAlarmActive;

        private bool disableMultipleInterfaceModeByUser;

        /// <summary>
        /// Gets or sets whether the device specific alarms are sent to the PLC as diagnosis bit (unlike
        /// <see cref="DiagnosticAlarmActive"/>, which shows the diagnosis alarm as message).
        /// </summary>
        [DtmVariable]
        public bool DiagnosticBitAlarmActive
        {
            get => diagnosticBitAlarmActive;
            set
            {
                if (diagnosticBitAlarmActive != value)
                {
                    this.WaitForParameterAccess();
                    diagnosticBitAlarmActive = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the user switched the multiple interface mode (LLDP for several interfaces) off.
        /// </summary>
        [DtmVariable]
        public bool DisableMultipleInterfaceModeByUser
        {
            get => disableMultipleInterfaceModeByUser;
            set
            {
                if (disableMultipleInterfaceModeByUser != value)
                {
                    this.WaitForParameterAccess();
                    disableMultipleInterfaceModeByUser = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }
    }
}
