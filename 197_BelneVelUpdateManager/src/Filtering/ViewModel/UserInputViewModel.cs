using BelneVel.CoreUtil.Windows;

namespace BelneVel.UpdateManager.Filtering.ViewModel
{
    /// <summary>
    /// The field in which the user enters the value a filter condition compares with.
    /// </summary>
    public abstract class UserInputViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// The value the user entered or chose.
        /// </summary>
        public abstract string GetUserInput();
    }
}
