/*
 * Asks the user, through the injected message box service, whether to accept losing all data after
 * a monitoring space type change.
 */
using System.Windows;
using TelveVo.Create3D;
using LanviTix.SafetyConfiguration.UI.Properties;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceConfiguration
{
    public class CommonSpaceDataMessageBox : IDataResetConfirmationMessageBox
    {
        public CommonSpaceDataMessageBox(IMessageBoxService messageBoxService)
        {
            MessageBoxService = messageBoxService;
        }

        private IMessageBoxService MessageBoxService { get; }

        public bool UserAcceptsDataReset()
        {
            // The resource text is passed through string.Format with no arguments.
            var message = string.Format(Resources.RangeTypeChangedAllDataLost);
            // Returns true only for a Yes result; any other result gives false.
            return MessageBoxService.Show(message,
                       Resources.MonitoringSpaceTypeChanged,
                       MessageBoxButton.YesNo,
                       MessageBoxImage.Question) == MessageBoxResult.Yes;
        }
    }
}
