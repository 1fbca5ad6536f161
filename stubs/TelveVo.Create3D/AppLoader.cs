// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reflection;
using System;
using System.Linq;

namespace TelveVo.Create3D
{
    /// <summary>Loads add-on assemblies into the host and holds the parts it exports.</summary>
    public partial class AppLoader
    {
        private readonly CompositionContainer container = new CompositionContainer();

        public static AppLoader Instance { get; } = new AppLoader();

        /// <summary>The part exporting T, created when first asked for.</summary>
        public System.Lazy<T> GetExport<T>()
        {
            return container.GetExport<T>();
        }

        public void AddExportedValue<T>(T value)
        {
            container.ComposeExportedValue(value);
        }

        /// <summary>Loads the assembly at the given path relative to <see cref="PathUtility.BaseDirectory"/>.</summary>
        public Assembly LoadUserAssembly(object logger, string relativePath)
        {
            return Assembly.LoadFrom(Path.Combine(PathUtility.BaseDirectory, relativePath));
        }

        /// <summary>The part exported under the contract of <paramref name="serviceType"/>; null when none is.</summary>
        public object GetComponentInstance(Type serviceType)
        {
            return this.container.GetExports(serviceType, null, null).FirstOrDefault()?.Value;
        }

        /// <summary>
        /// The part exported under the contract of <paramref name="serviceType"/> and the given contract name (the type's
        /// own contract when the name is null); null when none is.
        /// </summary>
        public object GetComponentInstance(Type serviceType, string contractName)
        {
            return contractName == null
                ? this.GetComponentInstance(serviceType)
                : this.container.GetExports(serviceType, null, contractName).FirstOrDefault()?.Value;
        }
    }
}
