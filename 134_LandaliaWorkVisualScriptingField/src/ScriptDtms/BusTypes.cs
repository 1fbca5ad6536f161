namespace Landalia.WorkVisual.ScriptDtms.Types
{
    /// <summary>
    /// The controller's EtherCAT buses a communication DTM can stand for (its name tells which).
    /// </summary>
    public enum BusTypes
    {
        /// <summary>A bus that is none of the controller's own buses.</summary>
        None,

        /// <summary>The controller bus (KCB).</summary>
        ControllerBus,

        /// <summary>The extension bus (KEB).</summary>
        ExtensionBus,

        /// <summary>The system bus (KSB).</summary>
        SystemBus
    }
}
