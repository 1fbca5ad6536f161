/*
 * Merges the programming resource dictionary into the application's resources when the plugin is
 * initialized; Exit does nothing.
 */
using System;
using System.ComponentModel.Composition;
using TelveVo.UX.Shared;
using System.Windows;

namespace LanviTix.Programming
{
    /// <summary>
    /// Plugin class for LANDALIA.Sim.Programming.
    /// </summary>
    [Export(typeof(IPlugin))]
    public class ProgrammingPlugin : IPlugin
    {
        /// <inheritdoc />
        public void Initialize()
        {
            AddProgrammingResourcesToApplication();
        }

        private static void AddProgrammingResourcesToApplication()
        {
            var resourceDictionary = new ResourceDictionary()
            {
                Source = new Uri("pack://application:,,,/LanviTix.Programming;component/ProgrammingResources.xaml"),
            };

            // After merging, resource lookups anywhere in the application can find these entries;
            // each Initialize call adds another dictionary.
            Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
        }

        /// <inheritdoc />
        public void Exit()
        {
        }
    }
}
