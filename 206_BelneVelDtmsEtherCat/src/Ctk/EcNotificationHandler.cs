using System;
using System.Linq;
using EcCore;
using EcEniEngine;
using DraneZa.Logger;

namespace BelneVel.Dtms.EtherCat.Ctk
{
	/// <summary>
	/// Handler für Diagnoseinformationen des Valvovia-Stack
	/// </summary>
	/// <remarks>
	/// Da die Ethercat-DTM-Implementierung mehrfach in einem Prozess geladen wird, ist es nicht möglich,
	/// ein static-Objekt bereitzustellen, auf das sichere Funktionsaufrufe ausgeführt werden sollen, da
	/// mehrere Ethercat-DTM-Instanzen gleichzeitig alle statischen Funktionen ausführen würden.
	/// </remarks>
	internal class EcNotificationHandler : EcAppInstance.IErrorHandler, EcEniFile.IErrorHandler
    {

        /// <summary>
        /// One logger per handler instance, since several DTM instances may run in one process and
        /// must not share static state.
        /// </summary>
        private readonly LogManager ecLogger;
        private readonly bool enableLogging;

		
		/// <summary>
		/// Erzeugt eine neue EcNotificationHandler-Instanz.
		/// </summary>
		public EcNotificationHandler(LogManager logger, bool enableLog = true)
		{
		    if (logger == null) throw new ArgumentNullException(nameof(logger));
            this.ecLogger = logger;
            this.enableLogging = enableLog;
        }

        #region Implementation IErrorHandler       


        /// <summary>
        /// Callback-Funktion für Valvovia-Core-Stack
        /// </summary>		
        public void HandleCoreNotification(EcCoreCode code, params object[] args)
        {
            // This overload has no DTM context, so the notification only reaches the log, never
            // the UI.
            HandleCoreNotificationToLog(code, args);
        }

        /// <summary>
        /// Callback-Funktion für Valvovia-EniEngine
        /// </summary>		
        public void HandleEniEngineNotification(EcEniEngineCode code, params object[] args)
        {
            // Eni notifications without DTM context are dropped entirely unless ShowNotifications
            // is set, including from the log.
            if (!this.ShowNotifications)
                return;
            HandleEniEngineNotificationToLog(code, args);
        }

        #endregion

        public bool ShowNotifications { get; set; }

        #region Hilfsroutinen


        /// <summary>
		/// Leitet einen Core-Fehler/-Warnung an das DTM-Environment-Framework als GUI-Error bzw. -Warnung weiter.
        /// </summary>
        /// <param name="commDtm">Referenz auf ausführende Ethercat-DTM-Instanz</param>
		/// <param name="code">Notification-Code</param>
		/// <param name="args">Variable Argumente</param>
        internal void HandleCoreNotification(EcCommunicationDtm commDtm, EcCoreCode code, params object[] args)
        {
            // Unwichtige Notification-Codes ausfiltern:
            if ((int)code == 306
                || (int)code == 305
                || (int)code == 415
                )
                return;

            // Logging happens before the null check, so even notifications without a DTM are
            // logged; the three codes filtered above are never logged.
            HandleCoreNotificationToLog(code, args);

            if (commDtm == null)
                return;

            // The DTM's sync object guards ErrorStates and the UI path against concurrent
            // notifications from other threads.
            lock (EcCtk.GetSyncObject(commDtm.SyncObject))
            {
                // Notification für DTM-internes Error-/Warnung-Handling erfassen:
                commDtm.ErrorStates.Handle(2, (int)code);

                // KEINE Weiterleitung an die UI, falls für den Code kein DTM-Environment-Message-Code existiert:
                // Das ECEvaluation-Tool kann ebenfalls DTMs laden und erhält dann ebenfalls Core-Notifications,
                // für die es keine Notifications zur UI geben darf, und für die das DTM-Environment-Framework
                // daher auch keine adäquate Message vorhalten kann (ECGG-35)
                if (code != EcCoreCode.OK && (int)code < 200)
                    return;

                // Spezielle Message-Texte herausfiltern:
                if (commDtm.FilterMessage(string.Format(EcCoreCodeHelper.GetName(code), args)))
                    return;

                // Spezielle Codes abfiltern:
                if ((int)code == 412
                    || (int)code == 406
                    || (int)code == 408)
                {
                    // These codes stay in ErrorStates and the log but never reach the UI.
                    return;
                }

                // Generische Nachricht filtern, kann nicht behoben werden
                if (commDtm.FilterMessage(string.Format("EcCore notification {0} occured.", (int)code)))
                {
                    return;
                }

                // Während Topologie-Umschaltung wegen HotPlug keine Fehler/ Warnungen melden:
                if (commDtm.IsTopologyChangeInProgress())
                    return;

                // Fehler / Warnung an das DTM-Environment-Framework weiterleiten:
                if ((int)code >= 400)
                {
                    // Codes 400 and above become GUI errors, 300 to 399 warnings; the message key
                    // is built from the number, e.g. code 412 gives "valvovia_Core_412". Codes 200
                    // to 299 are recorded but not shown.
                    commDtm.GetDtm().NotifyGuiError("valvovia_Core_" + ((int)code).ToString(), args);

                }
                else if ((int)code >= 300)
                {
                    commDtm.GetDtm().NotifyGuiWarning("valvovia_Core_" + ((int)code).ToString(), args);
                }
            }
        }

        private void HandleCoreNotificationToLog(EcCoreCode code, params object[] args)
        {
            // Codes below 200 other than OK are never logged; OK itself falls to the Debug branch.
            if(!enableLogging)
                return;
            if (code != EcCoreCode.OK && (int) code < 200)
                return;
            var code_int = (int) code;
            // The Core offset of 2000 keeps these numbers apart from EniEngine ones (offset 1000);
            // e.g. Core code 405 is logged as Core[2405].
            int errorClass = code_int + 2000;
            if (code_int >= 400)
            {
                ecLogger.LogMsg(LogLevel.Error, "Core[" + errorClass + "]: " +
                    string.Format(EcCoreCodeHelper.GetName(code), args));
            }
            else if ((int)code >= 300)
            {
                // The 300 range is logged at Fatal while the 400 range uses Error, the reverse of
                // the GUI mapping; keep both in mind when changing levels.
                ecLogger.LogMsg(LogLevel.Fatal, "Core[" + errorClass + "]: " +
                    string.Format(EcCoreCodeHelper.GetName(code), args));
            }
            else if ((int)code >= 200)
            {
                ecLogger.LogMsg(LogLevel.Warning, "Core[" + errorClass + "]: " +
                    string.Format(EcCoreCodeHelper.GetName(code), args));
            }
            else
            {
                ecLogger.LogMsg(LogLevel.Debug, "Core[" + errorClass + "]: " +
                    string.Format(EcCoreCodeHelper.GetName(code), args));
            }
        }

		/// <summary>
		/// Leitet einen EniEngine-Fehler/-Warnung an das DTM-Environment-Framework als GUI-Error bzw. -Warnung weiter.
		/// </summary>
        /// <param name="commDtm">Referenz auf ausführende Ethercat-DTM-Instanz</param>
		/// <param name="code">Notification-Code</param>
		/// <param name="args">Variable Argumente</param>
        internal void HandleEniEngineNotification(EcCommunicationDtm commDtm, EcEniEngineCode code, params object[] args)
        {
            // Unlike the Core path, nothing is recorded or logged while ShowNotifications is
            // false, not even into ErrorStates.
            if (!this.ShowNotifications)
                return;

            if (commDtm == null)
                return;
            
            lock (EcCtk.GetSyncObject(commDtm.SyncObject))
            {
                // Notification für DTM-internes Error-Handling erfassen:
                commDtm.ErrorStates.Handle(1, (int)code);

                // KEINE Weiterleitung an die UI, falls für den Code kein DTM-Environment-Message-Code existiert
                if (code != EcEniEngineCode.OK && ((int)code < 200 || (int)code == 201))
                    return;

                //  - immer dann wird "several slaves (port 3) do not have any link" Fehler gemeldet, wenn alle Slaves gescannted wurde
                //    Fehlerüberprüfung ist für keinen praktischen Nutzen
                //    Programmabbruch kann nur über ein Sleep von mind. 5s erreicht werden.
                //    Sleep ist nicht praktikabel in diesem Fall
                if (commDtm.HasScannedSlaves())
                {
                    return;
                }

                // Logging follows the scanned-slaves check, so suppressed notifications after a
                // scan are not logged either, unlike the Core path.
                HandleEniEngineNotificationToLog(code, args);

                // Spezielle Nachricht herausfiltern, fehler eines Slaves wird auch als Device-Fehler gemeldet
                if (commDtm.FilterMessage(string.Format(EcEniEngineCodeHelper.GetName(code), args)))
                    return;

                // Andere Funktion für Slaves mit port3 belegt Fehlermeldung:
                if ((int)code == 316)
                {
                    // Assumes args[0] is a boxed uint; another type throws InvalidCastException
                    // inside the lock.
                    uint port3addr = (uint)args[0];
                    // Only the first device's slaves are searched; a configuration without devices
                    // throws here.
                    var port3Slave = commDtm.AppInstance.Configuration.Devices[0].Slaves.FirstOrDefault(s => s.Address == port3addr);
                    if (port3Slave == null)
                    {
                        // An unknown address suppresses the message instead of showing it.
                        return;
                    }
                    if (port3Slave.VendorId == 0x60C8)
                    {
                        //we dont care
                        return;
                    }
                }
                else if ((int)code == 305)
                {
                    // read error causes a more precise error message
                    uint slaveAddr = (uint)args[2];
                    // For code 305 the address is taken from args[2], not args[0]; the cast again
                    // requires a boxed uint.
                    var slave = commDtm.AppInstance.Configuration.Devices[0].Slaves.FirstOrDefault(s => s.Address== slaveAddr);
                    if (slave == null)
                    {
                        return;
                    }
                    if (slave.VendorId == 0x60C8)
                    {
                        //we dont care
                        return;
                    }
                }
                else if ((int)code == 424)
                {
                    //this message happens often, which does not cause any harm: 
                    //seems to be a stochastic behaviour, that some devices need a bit longer to get the dc working properly
                    return;
                }

                // Generische Nachricht filtern (nicht behebbar)
                if (commDtm.FilterMessage(string.Format("EcEniEngine notification {0} occured.", (int)code)))
                {
                    return;
                }

                // Fehler / Warnung an das DTM-Environment-Framework weiterleiten:
                if ((int)code >= 400)
                {
                    // Same mapping as for Core notifications, with the "valvovia_Eni_" prefix, e.g.
                    // code 410 gives "valvovia_Eni_410".
                    commDtm.GetDtm().NotifyGuiError("valvovia_Eni_" + ((int)code).ToString(), args);
                }
                else if ((int)code >= 300)
                {
                    commDtm.GetDtm().NotifyGuiWarning("valvovia_Eni_" + ((int)code).ToString(), args);
                }
            }
        }

        private void HandleEniEngineNotificationToLog(EcEniEngineCode code, params object[] args)
        {
            if(!enableLogging)
                return;
            if (code != EcEniEngineCode.OK && ((int)code < 200 || (int)code == 201))
                return;
			var code_int = (int) code;
            // The EniEngine offset of 1000 separates these numbers from Core ones, e.g. code 316
            // is logged as EniEngine[1316].
            int errorClass = code_int + 1000;
            if (code_int >= 400)
            {
                ecLogger.LogMsg(LogLevel.Error, "EniEngine[" + errorClass + "]: " +
                    string.Format(EcEniEngineCodeHelper.GetName(code), args));
            }
            else if (code_int >= 300)
            {
                ecLogger.LogMsg(LogLevel.Fatal, "EniEngine[" + errorClass + "]: " +
                    string.Format(EcEniEngineCodeHelper.GetName(code), args));
            }
            else if ((int)code >= 200)
            {
                ecLogger.LogMsg(LogLevel.Warning, "EniEngine[" + errorClass + "]: " +
                    string.Format(EcEniEngineCodeHelper.GetName(code), args));
            }
            else
            {
                ecLogger.LogMsg(LogLevel.Debug, "EniEngine[" + errorClass + "]: " +
                    string.Format(EcEniEngineCodeHelper.GetName(code), args));
            }
        }



        #endregion
    }
}
