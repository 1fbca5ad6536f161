using System;

namespace BelneVel.KrlInterpreter
{
    /// <summary>
    /// Defines the exeuction cuztomization settings.
    /// </summary>
    public interface IExecutionCustomization
    {
        /// <summary>
        /// Occurs when the speed factor has been changed.
        /// </summary>
        event EventHandler SpeedFactorChanged;

        /// <summary>
        /// Gets or sets the speed factor to adujst wait times.
        /// </summary>
        double SpeedFactor { get; set; }

        /// <summary>
        /// Gets or sets a value indicate whether to suppress halt actions.
        /// </summary>
        bool SuppressHalt { get; set; }

        /// <summary>
        /// Gets or sets the custom wait action.
        /// </summary>
        /// <remarks>
        /// This property can be used for unit tests to wait a specific time like seconds but within milliseconds instead of really waiting seconds.
        /// </remarks>
        CustomWaitAction CustomWait { get; set; }
    }
}
