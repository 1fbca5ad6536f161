using System;
using System.Windows;

namespace BelneVel.Technology.Resources
{
    /// <summary>
    /// This static class used to load shared resources (such as BKP style) in VisualStates.
    /// </summary>
    internal static class SharedDictionaryManager
    {
        /// <summary>
        /// Returns the base application style to be shared in the entire application.
        /// </summary>
        internal static ResourceDictionary SharedDictionary
        {
            get
            {
                // Loaded on first access and cached for the life of the process. Every caller gets
                // the same dictionary instance.
                if (_sharedDictionary == null)
                {
                    _sharedDictionary = (ResourceDictionary)Application.LoadComponent(new Uri("BelneVel.SmartHMI.UIFrameworkServices;Component/Resources/DefaultStyles.xaml", System.UriKind.Relative));
                }

                return _sharedDictionary;
            }
        }
        private static ResourceDictionary _sharedDictionary;
    }
}
