/*
 * Keeps one safety option package per controller id and empties itself whenever the application
 * reports that a layout was closed.
 */
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using System;
using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.OptionHandling
{
    internal class SafetyOptionCache
    {
        public SafetyOptionCache()
        {
            // IApplication is resolved from the Caliburn.Micro container here, so the container
            // must be set up before the cache is created.
            Caliburn.Micro.IoC.Get<IApplication>().LayoutClosed += Application_LayoutClosed;
        }

        public ISafetyOptionPackage Get(string controllerId)
        {
            // An unknown id returns null.
            optionPackages.TryGetValue(controllerId, out var option);
            
            return option;
        }

        public void Set(string controllerId, ISafetyOptionPackage option)
        {
            if (optionPackages.TryGetValue(controllerId, out var value))
            {
                // The old package is disposed only when a different package replaces it, so
                // setting the same instance again keeps it usable. The option must not be null
                // when the id already has an entry.
                if (!option.Equals(value))
                {
                    value.Dispose();
                }
            }

            optionPackages[controllerId] = option;
        }

        private void Application_LayoutClosed(object sender, LayoutClosedEventArgs e)
        {
            // Entries are removed without calling Dispose on them.
            optionPackages.Clear();
        }

        private readonly Dictionary<string, ISafetyOptionPackage> optionPackages = new Dictionary<string, ISafetyOptionPackage>();
    }
}
