using System.Collections.Generic;
using System.Linq;
using Syritia.SignalConnection;
using BelneVel.SignalConnection.Common.KrcSpecific;
using AnalogKrcSignalData = BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data.AnalogKrcSignalData;

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange
{
    public partial class Importer
    {
        /// <summary>
        /// Gives each analog KRC signal named in the data (by index and direction) its calibration
        /// factor and data type. An entry whose signal is missing, whose factor is 0, whose type is
        /// no 16-bit integer, or whose type would change on a connected signal is reported and left.
        /// </summary>
        internal void ImportAnalogKrcSignals(IList<AnalogKrcSignalData> analogKrcSignalDatas, IList<IAnalogKrcSignal> allAnalogSignals, ISignalConnectionService connectionService)
        {
            foreach (AnalogKrcSignalData data in analogKrcSignalDatas)
            {
                string name = ExchangeHelper.GetAnalogSignalName(DeviceController, data.Index, data.IOType);
                IAnalogKrcSignal signal = allAnalogSignals.FirstOrDefault(x => x.Index == data.Index && x.IOType == data.IOType);
                if (signal == null)
                {
                    AddErrorMessage("SignalNotFound", name);
                    continue;
                }

                if (data.CalibrationFactor == 0)
                {
                    AddErrorMessage("AnalogSignalInvalidCalibrationFactor", name, data.CalibrationFactor);
                    continue;
                }

                if (data.DataType != IecType.Int && data.DataType != IecType.UInt)
                {
                    AddErrorMessage("AnalogSignalInvalidDataType", name, data.DataType);
                    continue;
                }

                if (data.DataType != signal.DataType && ExchangeHelper.SignalIsConnected(signal, connectionService))
                {
                    AddErrorMessage("AnalogSignalSignalIsConnected", name);
                    continue;
                }

                signal.CalibrationFactor = data.CalibrationFactor;
                signal.SetDataType(data.DataType);
            }
        }
    }
}
