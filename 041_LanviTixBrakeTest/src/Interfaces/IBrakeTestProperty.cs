using System.ComponentModel;

namespace LanviTix.BrakeTest.Interfaces
{
	/// <summary>
	/// Value split into an editable current side and an applied active side.
	/// </summary>
	public interface IBrakeTestProperty<T> : INotifyPropertyChanged
	{
        /// <summary>
        /// The modified/selected value that can be viewed/changed by user as long as it has not been activated.
        /// </summary>
        T Current { get; set; }

        /// <summary>
        /// The value that is currently activated in the system.
        /// </summary>
        T Active { get; set; }

        /// <summary>
        /// Resets currently selected/modified value back to activated one.
        /// </summary>
        void Reset();

        /// <summary>
        /// Activates currently selected/modified value in the system.
        /// </summary>
        void Activate();
    }
}
