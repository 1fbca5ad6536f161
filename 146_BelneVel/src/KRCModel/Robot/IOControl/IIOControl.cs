using System;

namespace BelneVel.KRCModel.Robot.IOControl
{
    public delegate void DriverStateChangedEventHandler(object sender, DriverStateChangedEventArgs ea);
    public delegate void DriverUsedChangedEventHandler(object sender, DriverUsedChangedEventArgs ea);

    /// <summary>
    /// Obsolete members remain part of the contract; using them compiles with a warning only.
    /// </summary>
    public interface IIOControl
    {
        /// <summary>
        /// Marked obsolete, so using it gives a compiler warning.
        /// </summary>
        [Obsolete( "This funktion is not supported for KR C4!" )]
        event DriverStateChangedEventHandler DriverStateChanged;
        [Obsolete( "This funktion is not supported for KR C4!" )]
        event DriverUsedChangedEventHandler DriverUsedChanged;

        /// <summary>
        /// Reinit runs in two steps: PrepareReinit returns a handle, and Reinit(handle) uses it.
        /// PrepareReinit blocks while another application is initializing, and a stale handle makes
        /// Reinit report an error.
        /// </summary>
        event EventHandler<EventArgs> ReinitCompleted;
        event EventHandler<EventArgs> ReinitStarted;
        event EventHandler SerialLoggingStateChanged;

        /// <summary>
        /// Generic events carry their own EventArgs subclasses instead of dedicated delegate types.
        /// </summary>
        event EventHandler<DataListChangedEventArgs> RaiseDataListChanged;
        event EventHandler<DiscoveryStateChangedEventArgs> DiscoverySignalStateChanged;

        /// <summary> 
        /// return true if driver configured and enabled, else return false 
        /// </summary>
        [Obsolete("This funktion is not supported for KR C4!")]
        bool[] DriverState { get; }
        /// <summary>
        /// return true if driver is configured, else return false
        /// </summary>
        [Obsolete( "This funktion is not supported for KR C4!" )]
        bool[] DriverUsed { get; }


        /// <summary>
        /// Serial logging of driver task enable or disable
        /// </summary>
        bool SerialLoggingState { get; set; }

        /// <summary>
        /// Kernel muss sich vor dem Reinit für eine Datentbankinitialisierung
        /// vorbereiten und einen Handle bereitstellen.
        /// Blockiert solange ein anderer server applikationen eine Initialisierung vornehmen.
        /// </summary>
        /// <returns>handle to bind driver init to this request</returns>
        string PrepareReinit();

        /// <summary>
        /// Reconfigures the motion driver.
        /// </summary>
        void ReconfigMotionDriver();

        /// <summary>
        /// Initialisiert alle Treiber mit den Werten aus der Controldatenbank.
        /// Der handle muss über die Funktion runIoctlInitReload angefordert werden.
        /// ist der handle nicht mehr gültig wird ein Fehler ausgegeben.
        /// </summary>
        /// <param name="handle">handle to bind driver init to this request</param>
        void Reinit(string handle);

        /// <summary>
        /// Initialisiert alle Treiber mit den Werten aus der Controldatenbank
        /// udf_nr gibt an, welcher Benutzer- raw - client das Reload ausführen möchte..
        /// Ist 0, so setzt der Client selbst keinen Reload ab
        /// </summary>
        [Obsolete("Use PrepareReinit and Reinit!")]
        void Reload();

        /// <summary>
        /// start driver to handle in parameter
        /// </summary>
        /// <param name="driver">driver nummber</param>
        void Restart(int driver);

        /// <summary>
        /// Reset the serial data structure.
        /// Setzt die Größe des logging-Puffers auf Null
        /// </summary>
        void SerialReset();

        /// <summary>
        /// Ansonsten entspricht die Funktion zap +FIX +HOME 
        /// </summary>
        void SnapShot();
    }

    /// <summary>
    /// The numbers are explicit, so reordering the members keeps their values, 11 and 12.
    /// </summary>
    internal enum Messages
    {
        SystemReinit = 11,
        SystemReinitFailed = 12,
    }
}
