/*
 * Resolves the configured extension assemblies once, on first use, then reflects over their
 * ScriptExtension and ScriptExport attributes to produce import namespaces, import descriptions
 * and export descriptions. The configuration comes either from the configuration service or from
 * an array passed in. It is read only when ExtensionAssemblies first loads and the resulting list
 * is cached. The public queries are iterators, so the reflection work runs each time a result is
 * enumerated, not when the method is called. Assemblies that fail to load are logged and left out.
 */
using System.IO;

using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.Scripting.Extensions
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Reflection;

  using Syritia.Components;

  using JetBrains.Annotations;

  using Landalia.Logging;

  public class ScriptingExtensionManager : IScriptingExtensionManager
  {
    /// <summary>
    /// Instantiates a new instance of the <see cref="ScriptingExtensionManager"/> class.
    /// </summary>
    /// <param name="configurationService">The configuration service.</param>
    [InjectionConstructor]
    public ScriptingExtensionManager(ISyritiaConfigurationService configurationService)
      : this(GetConfiguredExtension(configurationService))
    {
    }

    /// <summary>
    /// Instantiates a new instance of the <see cref="ScriptingExtensionManager"/> class.
    /// </summary>
    /// <param name="configuration">The script extension configuration.</param>
    public ScriptingExtensionManager(ScriptingExtensionConfiguration[] configuration)
    {
      // The array is stored as given. LoadAssemblies reads it on the first access to
      // ExtensionAssemblies and skips null entries.
      this.configuration = configuration;
    }

    /// <summary>
    /// Gets the assemblies that are added as script extensions.
    /// </summary>
    public IEnumerable<Assembly> GetExtensionAssemblies()
    {
      // Returns the cached list, loading it on the first call.
      return this.ExtensionAssemblies;
    }

    /// <summary>
    /// Gets the imports for scripts.
    /// </summary>
    public IEnumerable<string> GetScriptImports()
    {
      // Removes duplicates across all assemblies with the default case-sensitive comparer. If two
      // assemblies both declare "A.B", it is yielded once, at its first position.
      var handled = new HashSet<string>();
      foreach (Assembly assembly in this.ExtensionAssemblies)
      {
        foreach (string import in GetScriptImportNamespaces(assembly))
        {
          if (handled.Contains(import))
            continue;

          handled.Add(import);

          yield return import;
        }
      }
    }

    /// <summary>
    /// Gets the exports for the scripting extensions.
    /// </summary>
    public IEnumerable<IExportDescription> GetExports()
    {
      // For each assembly, exports declared on the assembly come before exports declared on its
      // types.
      foreach (Assembly assembly in this.ExtensionAssemblies)
      {
        foreach (var export in RegisterAssembly(assembly))
        {
          yield return export;
        }

        foreach (var export in RegisterAssemblyTypes(assembly))
        {
          yield return export;
        }
      }
    }

    private IEnumerable<IImportDescription> GetImports(Assembly assembly)
    {
      // Keyed by extension name ignoring case, so "Tools" and "tools" merge into one
      // ImportDescription that collects the assemblies and namespaces of both.
      var imports = new Dictionary<string, ImportDescription>(StringComparer.InvariantCultureIgnoreCase);

      foreach (ScriptExtensionAttribute scriptExtensionAttribute in assembly.GetCustomAttributes(typeof(ScriptExtensionAttribute), false).OfType<ScriptExtensionAttribute>())
      {
        AddExtensionMembers(assembly, scriptExtensionAttribute, imports);
      }

      // GetTypes includes non-public types. If some types cannot be loaded it throws
      // ReflectionTypeLoadException, and this method does not catch it.
      foreach (Type type in assembly.GetTypes())
      {
        foreach (ScriptExtensionAttribute scriptExtensionAttribute in type.GetCustomAttributes<ScriptExtensionAttribute>())
        {
          AddExtensionMembers(assembly, scriptExtensionAttribute, imports);
        }
      }

      return imports.Values;
    }

    private static void AddExtensionMembers(Assembly assembly, ScriptExtensionAttribute scriptExtensionAttribute, Dictionary<string, ImportDescription> imports)
    {
      // An attribute without an extension name contributes nothing.
      if (string.IsNullOrEmpty(scriptExtensionAttribute.ExtensionName))
        return;

      ImportDescription importDescription;
      // The first attribute with a given name creates the description, and later attributes with
      // the same name in any case add to it.
      if (!imports.TryGetValue(scriptExtensionAttribute.ExtensionName, out importDescription))
      {
        importDescription = new ImportDescription(scriptExtensionAttribute.ExtensionName);
        imports[scriptExtensionAttribute.ExtensionName] = importDescription;
      }

      importDescription.AddAssembly(assembly.Location);
      importDescription.AddNamespace(scriptExtensionAttribute.Namespace);
    }

    /// <summary>
    /// Gets all registered imports.
    /// </summary>
    public IEnumerable<IImportDescription> GetImports()
    {
      // A new dictionary is built for each assembly, so the same extension name in two assemblies
      // yields two separate descriptions.
      foreach (Assembly extensionAssembly in GetExtensionAssemblies())
      {
        foreach (IImportDescription import in GetImports(extensionAssembly))
        {
          yield return import;
        }
      }
    }

    private static IEnumerable<IExportDescription> RegisterAssembly(Assembly assembly)
    {
      // An export declared on the assembly has no attributed type to fall back on, so it must name
      // an implementation; otherwise it is logged and skipped.
      foreach (ScriptExportAttribute scriptExport in assembly.GetCustomAttributes(typeof(ScriptExportAttribute), false).OfType<ScriptExportAttribute>())
      {
        // Check if the type was correctly implemented
        if (scriptExport.Implementation == null)
        {
          Logger.Warn($"Could not register type {scriptExport.ExportType} because not implementation type was specified");
          continue;
        }

        yield return new ExportDescription(scriptExport.ExportType, scriptExport.Implementation)
        {
          Singleton = scriptExport.Singleton
        };
      }
    }

    private static IEnumerable<IExportDescription> RegisterAssemblyTypes(Assembly assembly)
    {
      foreach (Type type in assembly.GetTypes())
      {
        foreach (ScriptExportAttribute scriptExport in type.GetCustomAttributes<ScriptExportAttribute>())
        {
          // A type can carry several ScriptExport attributes, and each valid one yields its own
          // description.
          if (!TryCreateExportDescription(scriptExport, type, out IExportDescription exportDescription))
            continue;

          yield return exportDescription;
        }
      }
    }

    private static bool TryCreateExportDescription([NotNull] ScriptExportAttribute scriptExport, [NotNull] Type type, out IExportDescription exportDescription)
    {
      if (scriptExport == null)
        throw new ArgumentNullException(nameof(scriptExport));

      if (type == null)
        throw new ArgumentNullException(nameof(type));

      // With no explicit implementation, the attributed type is used when it is assignable to
      // ExportType. E.g. a type Foo implementing IBar, attributed with ExportType IBar, registers
      // IBar → Foo.
      if (scriptExport.Implementation == null)
      {
        if (scriptExport.ExportType.IsAssignableFrom(type))
        {
          exportDescription = new ExportDescription(scriptExport.ExportType, type)
          {
            Singleton = scriptExport.Singleton
          };

          return true;
        }

        // If the attributed type is not assignable, the export is logged and skipped, and the out
        // value is null.
        Logger.Warn($"Could not register type {scriptExport.ExportType} because not implementation type was specified");
        exportDescription = null;
        return false;
      }

      // An explicit implementation is not checked against ExportType here.
      exportDescription = new ExportDescription(scriptExport.ExportType, scriptExport.Implementation)
      {
        Singleton = scriptExport.Singleton
      };

      return true;
    }

    /// <summary>
    /// Gets the assemblies.
    /// </summary>
    private List<Assembly> ExtensionAssemblies
    {
      // After the first call the list is kept even when it is empty, so later calls load nothing.
      get { return this.extensionAssemblies ?? (this.extensionAssemblies = this.LoadAssemblies()); }
    }

    private readonly ScriptingExtensionConfiguration[] configuration;
    private List<Assembly> extensionAssemblies;

    private static readonly ILogger Logger = LoggerFactory.GetLogger<ScriptingExtensionManager>();

    private static ScriptingExtensionConfiguration[] GetConfiguredExtension(ISyritiaConfigurationService configurationService)
    {
      // The "as" cast turns a null result or a result of another type into an empty array, which
      // means no extensions.
      var extensionConfiguration = configurationService.ReadConfiguration(ScriptingExtensionConfiguration.ConfigurationSection) as ScriptingExtensionConfiguration[];
      return extensionConfiguration ?? new ScriptingExtensionConfiguration[0];
    }

    private static IEnumerable<string> GetScriptImportNamespaces(Assembly assembly)
    {
      foreach (ScriptExtensionAttribute scriptExtension in assembly.GetCustomAttributes(typeof(ScriptExtensionAttribute), false).OfType<ScriptExtensionAttribute>())
      {
        if (!string.IsNullOrEmpty(scriptExtension.Namespace))
          yield return scriptExtension.Namespace;
      }

      // GetExportedTypes returns only public types, unlike GetImports, which scans all types.
      foreach (Type exportedType in assembly.GetExportedTypes())
      {
        foreach (ScriptExtensionAttribute scriptExtension in exportedType.GetCustomAttributes<ScriptExtensionAttribute>())
        {
          // An empty Namespace falls back to the type's own namespace. An attribute without a
          // Namespace on type X.Y.Z yields "X.Y".
          yield return string.IsNullOrEmpty(scriptExtension.Namespace) ? exportedType.Namespace : scriptExtension.Namespace;
        }
      }
    }

    /// <summary>
    /// Loads the assemblies that are configured to be scripting extensions assemblies.
    /// </summary>
    private List<Assembly> LoadAssemblies()
    {
      var assemblies = new List<Assembly>();

      Logger.Debug("Loading configured scripting extension assemblies.");
      // Keeps the configuration order and skips null entries.
      foreach (ScriptingExtensionConfiguration configuration in this.configuration.Where(c => c != null))
      {
        Assembly assembly = LoadAssembly(configuration.Assembly);
        if (assembly == null)
        {
          Logger.Warn("Could not resolve the configured extension assembly: " + configuration.Assembly);
        }
        else
        {
          assemblies.Add(assembly);
        }
      }

      return assemblies;
    }

    private Assembly LoadAssembly(string assemblyToLoad)
    {
      try
      {
        // The ArgumentNullException thrown here is an ArgumentException, so the filter below
        // catches it. A null name therefore returns null, and the caller logs a warning.
        if (assemblyToLoad == null)
        {
          throw new ArgumentNullException(nameof(assemblyToLoad));
        }

        // Assembly.Load takes an assembly name, not a file path.
        var assembly = Assembly.Load(assemblyToLoad);
        return assembly;
      }
      catch (Exception ex) when (ex is FileNotFoundException || ex is FileLoadException || ex is BadImageFormatException || ex is ArgumentException)
      {
        // Only the four filtered exception kinds become null, and any other exception propagates.
        return null;
      }
    }
  }
}
