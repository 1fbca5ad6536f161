using BelneVel.Atoms.Device;

namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
    /// <summary>
    /// Parameters concerning $PLC_INPUT / $PLC_OUTPUT.
    /// </summary>
    public interface ICabCtrlParametersProvider
    {
        /// <summary>
        /// Enable/disable power down over PLC.
        /// </summary>
        bool PowerDownByPlcActivated { get; set; }

        /// <summary>
        /// Driver output port used for use for PowerDown over the PLC.
        /// </summary>
        string PowerDownByPlcOutputDriver { get; set; }

        /// <summary>
        /// Bus using for PowerDown over the PLC.
        /// </summary>
        string PowerDownByPlcOutputBus { get; set; }

        /// <summary>
        /// Offset for PowerDown by PLC.
        /// </summary>
        int PowerDownByPlcOutputOffset { get; set; }
        
        /// <summary>
        /// Driver input port used for PowerDown over the PLC.
        /// </summary>
        string PowerDownByPlcInputDriver { get; set; }

        /// <summary>
        /// Bus using for PowerDown over the PLC.
        /// </summary>
        string PowerDownByPlcInputBus { get; set; }

        /// <summary>
        /// Offset for PowerDown by PLC.
        /// </summary>
        int PowerDownByPlcInputOffset { get; set; }

        /// <summary>
        /// Enable/disable message transmission with PLC.
        /// </summary>
        bool UserInterfaceActivated { get; set; }

        /// <summary>
        /// Driver output port used for userinterface messages.
        /// </summary>
        string UserInterfaceOutputDriver { get; set; }

        /// <summary>
        /// Bus using for userinterface messages.
        /// </summary>
        string UserInterfaceOutputBus { get; set; }

        /// <summary>
        /// Output port offset used for userinterface messages
        /// </summary>
        int UserInterfaceOutputOffset { get; set; }

        /// <summary>
        /// Activated CabCtrl to S4.
        /// </summary>
        bool TrafoTempMonitoring { get; set; }

        /// <summary>
        /// Enable/disable climate device monitoring.
        /// </summary>
        bool ClimateDeviceMonitoring { get; set; }

        /// <summary>
        /// Enable/disable reroutie.
        /// </summary>
        bool RetroFitActivated { get; set; }

        /// <summary>
        /// Driver input port used for retrofit.
        /// </summary>
        string RetroFitInputDriver { get; set; }

        /// <summary>
        /// Bus using for retrofit
        /// </summary>
        string RetroFitInputBus { get; set; }

        /// <summary>
        /// Offset for retrofit decoder.
        /// </summary>
        int RetroFitInputOffset { get; set; }

        /// <summary>
        /// Create default data for cabctrl.
        /// </summary>
        void CreateDefaultDataStructure();

        /// <summary>
        /// Check if cabctrl was initialized.
        /// </summary>
        bool IsCabCtrlInitialized();
    }
}
