using BelneVel.Controls.MessageBox;
using System;


namespace BelneVel.Controls.MessageBoxWithCounter
{
    /// <summary>
    /// Adds a timed overload to the base launcher; the shown button set gains a countdown.
    /// </summary>
    public interface ILandaliaMessageBoxWithCounterLauncher : ILandaliaMessageBoxLauncher
    {
        /// <summary>
        /// Shows landalia message box with some count down. 
        /// Same functionality as the ILandaliaMessageBoxLauncher.Show() but with additional two parameters: duration and buttonWithCountDown
        /// </summary>
        /// <param name="duration">duration expressed as TimeSpan. The messageBox returns result accordingly to the buttonWithCountDown parameter if no user input within the duration occurs</param>
        /// <param name="countdownButton">button on which count down will be displayed (from duration to zero) </param>
        LandaliaMessageBoxResult Show(string message, string title, LandaliaMessageBoxMessageType type, LandaliaMessageBoxButton button, TimeSpan duration, LandaliaMessageBoxButtons countdownButton);
    }
}
