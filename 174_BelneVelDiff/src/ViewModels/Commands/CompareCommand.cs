/*
 * A command whose Execute does nothing and whose CanExecute, inherited from CommandBase, always
 * returns true.
 */
namespace BelneVel.Diff.ViewModels.Commands
{
    public class CompareCommand : CommandBase
    {
        #region Overrides of CommandBase

        public override void Execute(object parameter)
        {
            
        }

        #endregion
    }
}
