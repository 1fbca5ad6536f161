using System;
using System.Diagnostics;
using System.ServiceModel;

namespace BelneVel.AFApplicationCore.SingleInstanceHandling
{
    /// <summary>
    /// Repräsentiert eine SingleInstance-Klasse.
    /// </summary>
    static class SingleInstance
    {
        /// <summary>
        /// Überprüft, ob ein weitere Instanz der Anwendung läuft.
        /// </summary>
        /// <param name="address">Adresse der anderen Instanz</param>
        /// <returns>True, falls eine andere Instanz läuft, andernfalls False</returns>
        internal static bool CheckForAnotherInstance(string address)
        {
            // A successful call to the pipe address means another copy is listening; any
            // CommunicationException means none is, and this copy should become the master.
            bool isAnotherInstance = false;
            // Wir geben nun die Argumente von dieser Instanz and die Master-Instanz weiter
            ISingleInstance instance = ChannelFactory<ISingleInstance>.CreateChannel(new NetNamedPipeBinding(), new EndpointAddress(address));
            try {
                // The channel is disposed before the result is set, so a failure while closing
                // also counts as no other instance.
                using (instance as IDisposable) {
                    // Keine Fehlermeldung: Die andere Instanz läuft
                    // Wir geben die Argumente an diese Instanz weiter 
                    instance.ActivateRunningInstance(Environment.GetCommandLineArgs());
                }
                isAnotherInstance = true;
            } catch (CommunicationException communicationException) {
                // Exception: Dann läuft die andere Instanz gar nicht
                Trace.WriteLine(communicationException.ToString());
            }
            return isAnotherInstance;
        }

        /// <summary>
        /// Schließt den ServiceHost
        /// </summary>
        internal static void CloseServiceHost()
        {
            // Safe to call when the service was never started.
            if (host != null) {
                host.Close();
            }
        }

        /// <summary>
        /// Startet den SingleInstance-Service.
        /// </summary>
        /// <param name="address">Addresse auf dem der Service läuft.</param>
        internal static void StartSingleInstanceService(string address)
        {
            // The host uses the single shared service object, so calls arriving before the main
            // form exists are kept on it.
            host = new ServiceHost(SingleInstanceService);

            host.AddServiceEndpoint
            (
                typeof (ISingleInstance),
                new NetNamedPipeBinding(),
                address
            );
            // Open fails if another process already serves this address; callers check for another
            // instance first.
            host.Open();
        }

        private static ServiceHost host;

        internal static readonly SingleInstanceService SingleInstanceService = new SingleInstanceService();
    }
}
