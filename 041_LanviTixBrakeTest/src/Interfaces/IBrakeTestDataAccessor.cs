using System.Collections.Generic;
using System.ComponentModel;
using LanviTix.BrakeTest.Enums;
using LanviTix.BrakeTest.Model;

namespace LanviTix.BrakeTest.Interfaces
{
    /// <summary>
    /// Data behind the brake-test page; each setting holds a current and an active value.
    /// </summary>
    public interface IBrakeTestDataAccessor : INotifyPropertyChanged
    {
        /// <summary>
        /// The bound to UI <see cref="IKinematicMachineAdapter"/> collection. Its items enable selection of collection of
        /// <see cref="IKinematicNodeAdapter"/> for activation of brake test.
        /// </summary>
        IEnumerable<IKinematicMachineAdapter> KinematicMachineAdapters { get; set; }

        /// <summary>
        /// The target brake test cycle time that can be set by user.
        /// </summary>
        IBrakeTestProperty<double> CycleTime { get; set; }

        /// <summary>
        /// A checkbox that determines whether or not would be activated brake test for selected axes in
        /// <see cref="KinematicNodeAdapter.IsBrakeTestEnabled"/>.
        /// </summary>
        IBrakeTestProperty<bool> IsForceBrakeTestActive { get; set; }

        /// <summary>
        /// The current checksum that applies to all activated/inactivated axes for brake test and all simple values besides axes.
        /// </summary>
        IBrakeTestProperty<string> Checksum { get; set; }

        /// <summary>
        /// A property that holds information about any modifications in current checksum in comparison to active one.
        /// </summary>
        bool IsCheckSumChanged { get; }

        /// <summary>
        /// Applies current brake test settings to the system and stores them in database for persistence.
        /// </summary>
        IBrakeTestSettingsCommand ActivateBrakeTestSettingsCommand { get; }

        /// <summary>
        /// Sets currently selected settings back to the last activated.
        /// </summary>
        IBrakeTestSettingsCommand ResetBrakeTestSettingsCommand { get; }
    }
}
