/*
 * Holds the connection service for this signal logic and checks whether the project signals in a
 * sequence sit at adjacent addresses.
 */
namespace LanviTix.FieldBus.Wov.Implementation.SignalLogic
{
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.SignalConnection;
    using LanviTix.FieldBus.Interfaces;
    using LanviTix.FieldBus.Wov.Interfaces;

    internal partial class FdtSignalLogic : ISignalLogic
    {
        private readonly ISignalConnectionService service;

        public FdtSignalLogic(ISignalConnectionService service)
        {
            this.service = service;
        }

        /// <summary>
        /// Returns true for an empty sequence; signals that are not project signals are ignored.
        /// </summary>
        private static bool CheckContinuousSignals(IEnumerable<ISignal> signals)
        {
            var nextAddress = 0;
            foreach (var signal in signals.OfType<IProjectSignal>())
            {
                var currentAddress = signal.GetSignalAddress();
                if (nextAddress != 0 && nextAddress + 1 != currentAddress)
                {
                    return false;
                }

                // Holds the last address the signal occupies: a signal at 8 with bit length 8
                // gives 15, so the next one must start at 16.
                nextAddress = currentAddress + (int)signal.Type.BitLength - 1;
            }

            return true;
        }
    }
}
