using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using System;
using System.Windows.Input;

namespace BelneVel.KrcOnline.Codegeneration.ViewModel
{
    /// <summary>
    /// View model of the inspection run window.
    /// </summary>
    public interface IInspectionPlanRunWindowViewModel : IInspectionPlanRunViewModel
    {
        #region Properties
        #region CloseAction

        /// <summary>
        /// Gets or sets the action which is called when the Close command is executed.
        /// </summary>
        Action CloseAction { get; set; }

        /// <summary>
        /// Gets the content of the close button (including shortcut specification like "_Close").
        /// </summary>
        string CloseButtonContent { get; }

        #endregion

        #region CloseCommand

        /// <summary>
        /// Gets or sets Command for close window
        /// </summary>
        ICommand CloseCommand { get; set; }

        #endregion

        #region Title

        /// <summary>
        /// Gets or sets the Inspection Plan Title
        /// </summary>
        string Title { get; set; }

        #endregion
        #region IsCyclingLogoRunning

        /// <summary>
        /// Gets or sets the state of IsCyclingLogoRunning
        /// </summary>
        bool IsCyclingLogoRunning { get; set; }

        #endregion
        #endregion
    }
}
