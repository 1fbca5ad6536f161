/*
 * View model for activating one target. It offers System.Windows.Input commands for activate and
 * delete, a name, an image, progress text and value, a TargetState, and an ActivationFinished
 * event.
 */
namespace BelneVel.AtomsServices.Interfaces.Deployment
{
    using System.Windows.Input;

    public interface ITargetActivationViewModel
    {
        #region Events

        event System.EventHandler ActivationFinished;

        #endregion

        #region Properties
        
        ICommand ActivateCommand { get; }
        
        ICommand DeleteCommand { get; }
        
        object Image { get; }

        string Name { get; }

        string ProgressText { get; }

        double ProgressValue { get; }
        
        TargetState State { get; }

        #endregion
    }
}
