/*
 * Supplies the updater's options page. Each time a control is requested, it reads the stored
 * settings and wraps them in a view model bound to the control. On save, it writes that same
 * settings object back.
 */
using System.Windows;

using BelneVel.WorkVisualCommonUI.OptionsPage;
using BelneVel.WorkVisualUpdaterComponent.Configuration;

namespace BelneVel.WorkVisualUpdaterComponent.OptionsPage
{
   public class UpdateSettingsOptionsPage : BelneVel.WorkVisualCommonUI.OptionsPage.OptionsPage
   {
      private UpdateSettingsViewModel viewModel;

      protected override FrameworkElement ProvideControl()
      {
         var config = UpdateSettingsConfiguration.Read(ConfigurationService);
         viewModel = new UpdateSettingsViewModel(config);

         return new UpdateSettingsControl() {DataContext = viewModel};
      }

      /// <summary>
      /// Nothing is saved if no control was ever provided, because the view model is then null.
      /// </summary>
      protected override void SaveConfiguration() => viewModel?.Settings.Save(ConfigurationService);
   }
}
