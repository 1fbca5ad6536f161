/*
 * Defines what the diagnosis views and converters need from the view model: the device tree and
 * its selection, filtered logs with error-level filters, master instances with captions, reset
 * commands and resource text lookup. The code-behind calls SelectedItemChange and ChangeMaster
 * when the user picks a tree item or a master.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using BelneVel.DiagnosisData;
using BelneVel.DiagnosisData.Interfaces;
using BelneVel.DiagnosisUi.Utils;

namespace BelneVel.DiagnosisUi.ViewModel
{
    public interface IDiagnosisViewModelForUi
    {
        void SelectedItemChange(IEcDeviceInfo ecDeviceInfo);

        ObservableCollection<IEcDeviceInfo> Devices { get; }

        IEcDeviceInfo SelectedEcDeviceInfo { get; set; }

        ObservableCollection<IMessage> FilteredLogs { get; }

        ObservableCollection<ErrorLevelFilter> ErrorLevelFilters { get; }

        Dictionary<MasterInstanceId, string> MasterInstanceWithCaptions { get; }

        IErrorLevelFilter SelectedErrorLevelFilter { get; set; }

        void ChangeMaster();

        ICommand ResetCommand { get; }

        ICommand ResetLogsCommand { get; }

        string GetResourcesForString(string resourceValue);

        bool IsTabControlVisible { get; }
    }
}
