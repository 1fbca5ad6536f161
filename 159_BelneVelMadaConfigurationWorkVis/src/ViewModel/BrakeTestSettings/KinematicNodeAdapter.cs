/*
 * Wraps one kinematic node as an editable row with a brake-test flag. The row remembers the value
 * it was created with, or the last saved or model value, and is dirty while the edited flag
 * differs from it. Save adopts the edit as the stored value. UpdateIsBrakeTestEnabled replaces
 * both values at once, so a model update never reads as an edit. The checkbox is only editable for
 * axes that are neither simulated nor able to decouple.
 */
using System;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Common.ViewModel;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel.BrakeTestSettings
{
    /// <summary>One axis row of the brake test editor; dirty while its flag differs from the stored one.</summary>
    public class KinematicNodeAdapter : PropertyChangedNotifier
    {
        /// <summary>
        /// Baseline for IsDirty; changed only by the constructor, Save and
        /// UpdateIsBrakeTestEnabled.
        /// </summary>
        private bool storedIsBrakeTestEnabled;
        private bool isBrakeTestEnabled;
        private bool isSimulated;
        private bool isDecouplingPossible;
        private int kinematicMachineIndex;

        public KinematicNodeAdapter(IKinematicNode kinematicNode, bool isBrakeTestEnabled)
        {
            KinematicNode = kinematicNode ?? throw new ArgumentNullException(nameof(kinematicNode));
            // Both values start equal, so a new row is never dirty.
            storedIsBrakeTestEnabled = this.isBrakeTestEnabled = isBrakeTestEnabled;
        }

        public event EventHandler IsDirtyChanged;

        public IKinematicNode KinematicNode { get; }

        public string Identifier => KinematicNode.GetIdentifier();

        public string DisplayName => Identifier;

        public bool IsDirty => isBrakeTestEnabled != storedIsBrakeTestEnabled;

        public bool IsCheckboxEnabled => !isDecouplingPossible && !isSimulated;

        public bool IsBrakeTestEnabled
        {
            get => isBrakeTestEnabled;
            set
            {
                if (isBrakeTestEnabled == value)
                {
                    return;
                }

                isBrakeTestEnabled = value;
                FirePropertyChanged(nameof(IsBrakeTestEnabled), nameof(IsDirty));
                // Raised on every real change, including a change back to the stored value, so
                // listeners must read IsDirty instead of assuming the row became dirty.
                IsDirtyChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsSimulated
        {
            get => isSimulated;
            set { isSimulated = value; FirePropertyChanged(nameof(IsSimulated), nameof(IsCheckboxEnabled)); }
        }

        public bool IsDecouplingPossible
        {
            get => isDecouplingPossible;
            set { isDecouplingPossible = value; FirePropertyChanged(nameof(IsDecouplingPossible), nameof(IsCheckboxEnabled)); }
        }

        public int KinematicMachineIndex
        {
            get => kinematicMachineIndex;
            set { kinematicMachineIndex = value; FirePropertyChanged(nameof(KinematicMachineIndex)); }
        }

        public void Save()
        {
            // IsDirtyChanged is not raised here, only the IsDirty property notification.
            storedIsBrakeTestEnabled = isBrakeTestEnabled;
            FirePropertyChanged(nameof(IsDirty));
        }

        /// <summary>Takes a value from the model as the stored one (not an edit).</summary>
        public void UpdateIsBrakeTestEnabled(bool value)
        {
            // The stored value is set first, so listeners of the IsDirtyChanged raised by the
            // setter below already see a clean row.
            storedIsBrakeTestEnabled = value;
            IsBrakeTestEnabled = value;
            // Needed when value equals the current flag: the setter then returns early and
            // notifies nothing, although the stored value may have changed.
            FirePropertyChanged(nameof(IsDirty));
        }
    }
}
