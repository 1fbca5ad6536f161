using System;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Defines a behaivior of controls which can be saved
    /// </summary>
    public interface ISavable
    {
        /// <summary>
        /// This event is raised if the view model is saved. It can be subscribed
        /// from sources who want to be notified if the config is saved.
        /// </summary>
        event EventHandler ProjectSaved;
    }
}
