using System.Collections.Generic;

using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data;

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Comparer
{
    /// <summary>
    /// Provides static methods for comparing analog KRC signal data.
    /// </summary>
    public class AnalogKrcSignalDataComparer : IComparer<AnalogKrcSignalData>
    {
        private static AnalogKrcSignalDataComparer instance;

        /// <summary>
        /// Returns an instance of this class.
        /// </summary>
        public static AnalogKrcSignalDataComparer Instance
        {
            get
            {
                // The lazy creation is not locked, but the comparer holds no state, so an extra
                // instance behaves the same.
                return instance ?? (instance = new AnalogKrcSignalDataComparer());
            }
        }

        /// <summary>
        /// Orders by IOType, then Index. Signals that differ only in CalibrationFactor or DataType
        /// compare as 0.
        /// </summary>
        public int Compare(AnalogKrcSignalData x, AnalogKrcSignalData y)
        {
            var result = x.IOType.CompareTo(y.IOType);
            if (result != 0)
            {
                return result;
            }

            return x.Index.CompareTo(y.Index);
        }
    }
}
