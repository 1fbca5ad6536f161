/*
 * Resolves assembly load requests that the runtime cannot satisfy by looking in extension folders,
 * for as long as the instance is subscribed to AppDomain.AssemblyResolve. An extension folder is
 * the first subfolder matching searchPattern inside an immediate child of searchDirectory, and it
 * counts only if it holds at least one file. Refresh rebuilds that folder list and clears the
 * cache of failed names, and it turns the handler off when no folders are found. Dispose removes
 * the handler, so the instance should be disposed before it goes out of use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AFApplicationCore.ExtensionHandling
{
  internal class AssemblyResolver : IDisposable
  {
    private readonly string searchDirectory;
    private readonly string searchPattern;
    /// <summary>
    /// Names that failed to resolve, used as a set whose values are always null. The key is the
    /// full requested name, so a request for another version of the same simple name is searched
    /// again.
    /// </summary>
    private readonly Hashtable unresolvedAssemblies = new Hashtable();

    /// <summary>
    /// Starts true, but the constructor calls Refresh, which sets it from the folder count.
    /// </summary>
    private bool useAssemblySolver = true;

    public AssemblyResolver(string searchDirectory, [NotNull] string searchPattern)
    {
      this.searchDirectory = searchDirectory;
      this.searchPattern = searchPattern ?? throw new ArgumentNullException(nameof(searchPattern));

      AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;

      Refresh();
    }

    /// <summary>
    /// Lowercased full paths, filled only by RefreshExtensionFolders; ExtensionLoader also reads
    /// them for its conflict check.
    /// </summary>
    internal IList<string> ExtensionFolders { get; } = new List<string>();

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    internal void Refresh()
    {
      RefreshExtensionFolders();

      useAssemblySolver = ExtensionFolders.Count > 0;
    }

    private void Dispose(bool disposing)
    {
      if (!disposing)
      {
        return;
      }

      AppDomain.CurrentDomain.AssemblyResolve -= OnAssemblyResolve;
    }

    private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
    {
      // Returning null lets the runtime report its usual load failure.
      if (!useAssemblySolver || unresolvedAssemblies.ContainsKey(args.Name))
      {
        return null;
      }

      // Only the simple name is used to find "<Name>.dll" in each folder. For a request for Foo
      // 2.0 where one folder has Foo.dll 1.0 and another has 3.0, there is no exact match, so 3.0
      // is chosen (the list is sorted descending) and a warning is logged.
      AssemblyName fullNameToSolve = new AssemblyName(args.Name);
      List<AssemblyName> availableAssemblies = ExtensionFolders
        .Select(x => Path.Combine(x, fullNameToSolve.Name + ".dll"))
        .Where(File.Exists)
        .Select(AssemblyName.GetAssemblyName)
        .OrderByDescending(x => x.Version)
        .ToList();

      AssemblyName assemblyNameToSolve = availableAssemblies.FirstOrDefault(a => a.Version == fullNameToSolve.Version) ??
                                         availableAssemblies.FirstOrDefault();
      try
      {
        if (assemblyNameToSolve != null)
        {
          if (assemblyNameToSolve.Version != fullNameToSolve.Version)
          {
            DebugLogger.WriteWarning("General", string.Format("Exact match for '{0}' cannot be found. Use: '{1}'.",
                                                           fullNameToSolve, assemblyNameToSolve));
          }

          return Assembly.Load(assemblyNameToSolve);
        }
      }
      catch (IOException exception)
      {
        DebugLogger.WriteWarning("General",
                                 string.Format("Cannot load extension assembly '{0}'. {1}", assemblyNameToSolve,
                                               exception));
      }

      // Both outcomes reach this point, no candidate file and a failed load, so the name is not
      // searched again until the next Refresh.
      if (!unresolvedAssemblies.ContainsKey(args.Name))
      {
        unresolvedAssemblies.Add(args.Name, null);
      }

      return null;
    }

    private void RefreshExtensionFolders()
    {
      ExtensionFolders.Clear();

      // Clearing the cache lets names that failed earlier be retried once new files are installed.
      unresolvedAssemblies.Clear();

      DirectoryInfo searchDirectoryInfo = new DirectoryInfo(searchDirectory);
      if (!searchDirectoryInfo.Exists)
      {
        return;
      }

      foreach (DirectoryInfo extensionFolder in searchDirectoryInfo.GetDirectories())
      {
        DirectoryInfo onlineExtensionFolder;
        try
        {
          // Only the first match of searchPattern in each child folder is considered.
          onlineExtensionFolder = extensionFolder.GetDirectories(searchPattern).FirstOrDefault();
        }
        catch (IOException)
        {
          continue;
        }

        if (onlineExtensionFolder == null || !onlineExtensionFolder.Exists)
        {
          continue;
        }

        bool anyFileExists;
        try
        {
          anyFileExists = onlineExtensionFolder.GetFiles().Length > 0;
        }
        catch (IOException)
        {
          continue;
        }

        if (anyFileExists)
        {
          ExtensionFolders.Add(onlineExtensionFolder.FullName.ToLowerInvariant());
        }

      }
    }
  }
}
