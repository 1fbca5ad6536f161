namespace BelneVel.Dtms.Common.Interfaces.Devicenet
{
    /// <summary>
    /// A gateway DTM (DeviceNet or PROFIBUS master on EtherCAT) whose user defined bus is rebuilt from the settings of
    /// its slaves; the fieldbus merge hands it the settings of the other project's gateway.
    /// </summary>
    public interface IUpdateUserDefinedBus
    {
        /// <summary>
        /// Takes over the settings of the gateway's slaves by their system tags.
        /// </summary>
        void SetDeviceSettings(object settings);

        /// <summary>
        /// Rebuilds the user defined bus from the slaves' settings.
        /// </summary>
        void Update();
    }
}
