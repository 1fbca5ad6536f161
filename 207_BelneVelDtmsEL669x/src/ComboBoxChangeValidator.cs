/*
 * Checks whether changing an EL669x data-type combo box would clash with existing signal
 * connections, and shows a warning and vetoes the change if it would. ValidateConnections takes
 * this DTM's fieldbus signal for the given direction and walks every connection of the container's
 * signal connection service. It reduces each target's signal system name to an id with
 * GetDtmIdFromSignalSystemName. It rejects the change when a connection ends at this DTM on a
 * signal with the same IOType but another DataType.
 */
using System;
using System.Linq;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;
using BelneVel.Dtms.EL669x.Resources;

namespace BelneVel.Dtms.EL669x
{
    public class ComboBoxChangeValidator
    {
        private readonly BelneVel.Dtms.Base.Base.IDtmBase dtm;
        private readonly BelneVel.Dtms.Base.UserInterface.SimpleControls.IDtmComboBox sender;

        public ComboBoxChangeValidator(IDtmComboBox sender, BelneVel.Dtms.Base.Base.IDtmBase dtm)
        {
            this.sender = sender;
            this.dtm = dtm;
        }

        /// <summary>
        /// Returns true, allowing the change, when the box is unmodified, when no fieldbus signal
        /// name contains the direction text such as "Input", or when no connection service can be
        /// reached; only a conflicting connection yields false.
        /// </summary>
        public bool ValidateConnections(IOType inputOutputType)
        {
            if (!sender.Modified)
            {
                return true;
            }

            var container = dtm.Container as ISyritiaFdtContainer;
            var signal = dtm.DtmProxy.FieldbusSignals.FirstOrDefault(x => x.Name.Contains(inputOutputType.ToString()));
            if (signal == null)
            {
                return true;
            }

            var connectionService = container?.Site.GetService(typeof(ISignalConnectionService)) as ISignalConnectionService;
            if (connectionService != null)
            {
                var connections = connectionService.Connections;
                foreach (var connection in connections.AllConnections)
                {
                    var targetSignalSystemName = GetDtmIdFromSignalSystemName(connection.To.SignalSystemName);
                    var targetSignal = connections.GetSignal(connection.To);

                    // A conflict needs all three conditions: the target id equals this DTM's
                    // SystemTag, the target signal has the same IOType, and its DataType differs
                    // from this DTM's signal.
                    if (IsEl6695(targetSignalSystemName) 
                        && targetSignal.IOType == signal.IOType 
                        && targetSignal.DataType != signal.DataType)
                    {
                        ShowError();
                        return false;
                    }
                }
            }

            return true;
        }

        protected virtual void ShowError()
        {
            System.Windows.Forms.MessageBox.Show(EL669xDtmResources.EL669x_settings_error_message_for_change_data_type, "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
        }

        private static string GetDtmIdFromSignalSystemName(string signalSystemName)
        {
            // Takes the text before the first slash or backslash; empty segments are dropped, so a
            // leading separator is skipped.
            var dtmProxy = signalSystemName.Split(new[] { @"/", @"\" }, StringSplitOptions.RemoveEmptyEntries)[0];

            if (dtmProxy.StartsWith(@"#G#"))
            {
                // For a first segment like "#G#12#abc" the guid group captures "abc"; segments
                // without the "#G#" prefix are returned whole.
                var regex = new System.Text.RegularExpressions.Regex(@"#G#\d*#(?<guid>.*)");
                var match = regex.Match(dtmProxy);
                if (match.Groups.Count > 0 && match.Groups[@"guid"].Success)
                {
                    return match.Groups[@"guid"].Value;
                }
            }

            return dtmProxy;
        }

        private bool IsEl6695(string dtmProxy)
        {
            return dtm.SystemTag.Equals(dtmProxy);
        }
    }
}
