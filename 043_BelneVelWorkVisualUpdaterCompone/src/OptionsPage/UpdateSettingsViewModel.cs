/*
 * Exposes the startup-check flag of a settings object for data binding. Changes go straight into
 * the wrapped instance, so the options page can save that instance as it is.
 */
using BelneVel.CoreUtil.Windows;
using BelneVel.WorkVisualUpdaterComponent.Configuration;

namespace BelneVel.WorkVisualUpdaterComponent.OptionsPage
{
   public class UpdateSettingsViewModel : NotifyPropertyChanged
   {
      public UpdateSettingsViewModel(UpdateSettingsConfiguration settings)
      {
         Settings = settings;
      }

      public bool CheckForUpdatesOnStartup
      {
         get => Settings.CheckForUpdatesOnStartup;
         set
         {
            // Raises no change notification when the value is set to what it already is.
            if (Settings.CheckForUpdatesOnStartup == value) return;

            Settings.CheckForUpdatesOnStartup = value;
            FirePropertyChanged(nameof(CheckForUpdatesOnStartup));
         }
      }

      public UpdateSettingsConfiguration Settings { get; }
   }
}
