/*
 * Holds the text a user types for a condition and returns it as the input. Each change raises
 * property-changed and asks WPF's CommandManager to re-query every command's CanExecute.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace BelneVel.UpdateManager.Filtering.ViewModel
{
    [ExcludeFromCodeCoverage]
    public class TextInputViewModel : UserInputViewModel
    {
        private string userInput;

        public string UserInput
        {
            get => userInput;
            set
            {
                userInput = value;
                FirePropertyChanged(nameof(UserInput));
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public override string GetUserInput()
        {
            return UserInput;
        }
    }
}
