namespace BelneVel.SignalConnection.KrcIoAdapter.KrcIoAdapter
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows.Forms;
    using Syritia.SignalConnection;
    using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;

    /// <summary>
    /// The dialog that edits the calibration factor (the analog scaling) of analog KRC signals.
    /// </summary>
    internal class AnalogKrcIoSignalEdit : Form
    {
        /// <summary>The largest calibration factor the controller takes.</summary>
        public const ulong MaxCalibrationFactor = uint.MaxValue;

        private readonly NumericUpDown factorInput;

        private AnalogKrcIoSignalEdit(string caption, ulong factor)
        {
            this.Text = caption;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new System.Drawing.Size(260, 80);
            this.factorInput = new NumericUpDown { Minimum = 0, Maximum = MaxCalibrationFactor, Value = factor, Left = 10, Top = 10, Width = 240 };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 90, Top = 45 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 175, Top = 45 };
            this.Controls.AddRange(new Control[] { this.factorInput, ok, cancel });
            this.AcceptButton = ok;
            this.CancelButton = cancel;
        }

        /// <summary>
        /// Asks for the calibration factor of the signals (the first signal's is proposed) and sets it on all of
        /// them. Returns the changed signals; none when the user cancelled.
        /// </summary>
        public static IList<IIOSignal> EditSignals(AAdapter<KrcIoSignal> adapter, ReadOnlyCollection<AnalogKrcIoSignal> signals, StringCollection errorMessages)
        {
            if (signals == null || signals.Count == 0)
            {
                return new List<IIOSignal>();
            }

            using (var dialog = new AnalogKrcIoSignalEdit(signals[0].Name, signals[0].CalibrationFactor))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return new List<IIOSignal>();
                }

                return Apply(signals, (ulong)dialog.factorInput.Value, errorMessages);
            }
        }

        /// <summary>
        /// Sets the calibration factor on the signals whose factor differs; a factor above
        /// <see cref="MaxCalibrationFactor"/> is refused with a message and changes nothing.
        /// </summary>
        public static IList<IIOSignal> Apply(IEnumerable<AnalogKrcIoSignal> signals, ulong factor, StringCollection errorMessages)
        {
            var changed = new List<IIOSignal>();
            if (factor > MaxCalibrationFactor)
            {
                errorMessages?.Add("Calibration factor " + factor + " exceeds " + MaxCalibrationFactor + ".");
                return changed;
            }

            foreach (var signal in signals.Where(s => s.CalibrationFactor != factor))
            {
                signal.CalibrationFactor = factor;
                changed.Add(signal);
            }

            return changed;
        }
    }
}
