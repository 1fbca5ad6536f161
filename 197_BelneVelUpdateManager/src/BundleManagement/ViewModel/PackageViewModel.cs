/*
 * Read-only wrapper that presents a provider package in the browser list. Name and Version are
 * read from the package on each access, and the provider's display name is kept alongside.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;
using BelneVel.Update.Core;
using BelneVel.UpdateManager.Contracts;

namespace BelneVel.UpdateManager.BundleManagement.ViewModel
{
    public class PackageViewModel : NotifyPropertyChanged
    {
        private const string DefaultIcon = "pack://application:,,,/BelneVel.UpdateManager;component/Resources/BoxUpdate.ico";

        public PackageViewModel([NotNull] IPackage package, string providerName)
        {
            Package = package ?? throw new ArgumentNullException(nameof(package));
            ProviderName = providerName;
        }

        /// <summary>
        /// Falls back to the bundled icon pack URI when the package has no icon.
        /// </summary>
        public object Icon => Package.Icon ?? DefaultIcon;

        public string Name => Package.Name;

        public IPackage Package { get; }

        public string ProviderName { get; }

        public string Version => Package.Version;
    }
}
