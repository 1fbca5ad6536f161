/*
 * Serves the known system modules for a controller type and version from an embedded zip laid out
 * as controller folder, then version folder, then files. The static constructor reads the
 * archive's entry list once into a static cache shared by all instances; instances only store the
 * controller type, version and fallback strategy used to pick from it. A lookup takes the exact
 * version if cached, otherwise the nearest available one, and module contents are read from the
 * archive only when asked for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Logging;

namespace BelneVel.Krl2.Parsing;

public class SystemModulesProvider : ISystemModulesProvider
{
    /// <summary>
    /// Controller type, then parsed version folder, then the modules found in that folder.
    /// </summary>
    private static readonly Dictionary<string, Dictionary<Version, SystemModule[]>> Cache;

    private static ZipArchive? archive;
    private string controllerType;
    private SystemModuleFallbackStrategy fallbackStrategy;
    private Version version;

    static SystemModulesProvider()
    {
        Cache = new Dictionary<string, Dictionary<Version, SystemModule[]>>();
        // Stands for "no version given": it exceeds every real version, so a search with it yields
        // the newest available one.
        MaximumVersion = new Version(int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue);
        Logger = LoggerFactory.GetLogger<SystemModulesProvider>();

        // Must run after Cache and Logger are assigned, because filling the cache uses both
        // through the archive and entry helpers.
        InitializeCache();
    }

    public SystemModulesProvider(string controllerType, Version version)
    {
        this.controllerType = controllerType ?? DefaultControllerType;
        this.version = version ?? MaximumVersion;
    }

    public SystemModulesProvider(string controllerType)
        : this(controllerType, null) { }

    public SystemModulesProvider(Version version)
        : this(null, version) { }

    public SystemModulesProvider()
        : this(null, null) { }

    public event EventHandler? SystemModulesChanged;

    public static string DefaultControllerType => "KR C";
    public static Version MaximumVersion { get; }

    public string ControllerType
    {
        get => controllerType;
        set
        {
            // An unchanged value returns early, so subscribers are only notified on real changes;
            // null is stored as the default type.
            if (controllerType == value)
            {
                return;
            }

            controllerType = value ?? DefaultControllerType;
            SystemModulesChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public SystemModuleFallbackStrategy FallbackStrategy
    {
        get => fallbackStrategy;
        set
        {
            if (fallbackStrategy == value)
            {
                return;
            }

            fallbackStrategy = value;
            SystemModulesChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public Version Version
    {
        get => version;
        set
        {
            if (version == value)
            {
                return;
            }

            version = value ?? MaximumVersion;
            SystemModulesChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    internal static ILogger Logger { get; }

    private static ZipArchive Archive
    {
        get
        {
            // Opened lazily once and kept for the process lifetime; leaveOpen false makes the
            // archive own the resource stream. A missing resource throws
            // InvalidOperationException.
            archive ??= new ZipArchive(
                typeof(SystemModulesProvider).Assembly.GetManifestResourceStream(
                    "BelneVel.Krl2.Operates.KnownSystemModules.zip") ?? throw new InvalidOperationException(),
                ZipArchiveMode.Read,
                false);
            return archive;
        }
    }

    public IEnumerable<SystemModule> GetSystemModules()
    {
        return GetSystemModules(ControllerType, Version, FallbackStrategy);
    }

    public static IEnumerable<SystemModule> GetSystemModules(Version version)
    {
        return GetSystemModules(DefaultControllerType, version, SystemModuleFallbackStrategy.None);
    }

    public static IEnumerable<SystemModule> GetSystemModules(string controllerType, Version version)
    {
        return GetSystemModules(controllerType, version, SystemModuleFallbackStrategy.None);
    }

    public static IEnumerable<SystemModule> GetSystemModules(
        string controllerType,
        Version version,
        SystemModuleFallbackStrategy fallback)
    {
        if (controllerType == null)
        {
            throw new ArgumentNullException(nameof(controllerType));
        }

        if (version == null)
        {
            throw new ArgumentNullException(nameof(version));
        }

        if (Cache.TryGetValue(controllerType, out Dictionary<Version, SystemModule[]>? entry))
        {
            // An exact version hit skips the search and logging.
            if (entry.TryGetValue(version, out SystemModule[]? systemModules))
            {
                return systemModules;
            }

            Version bestMatching = FindBestMatchingVersion(controllerType, version);
            LogUsedVersion(version, bestMatching);
            return entry[bestMatching];
        }

        // An unknown controller type yields the newest modules of the default type with
        // LatestDefault, and an empty sequence otherwise.
        if (fallback == SystemModuleFallbackStrategy.LatestDefault)
        {
            Dictionary<Version, SystemModule[]> defaultEntry = Cache[DefaultControllerType];
            Version bestVersion = FindBestMatchingVersion(DefaultControllerType, MaximumVersion);
            return defaultEntry[bestVersion];
        }

        return Enumerable.Empty<SystemModule>();
    }

    private static void LogUsedVersion(Version version, Version bestMatching)
    {
        // Version defines == by value, so a caller-built version equal to the maximum is logged as
        // "not specified" too.
        if (version == MaximumVersion)
        {
            Logger.Info($"No system modules version specified, using latest known version {bestMatching}");
            return;
        }

        Logger.Info($"Could not find system modules for version {version}, using {bestMatching} version instead.");
    }

    internal static Version FindBestMatchingVersion(Version queryVersion)
    {
        return FindBestMatchingVersion(DefaultControllerType, queryVersion);
    }

    /// <summary>
    /// Walks the candidates from newest down and keeps the smallest one still at least the query;
    /// if the newest is already below the query, it is returned. Example: available 1.1, 1.4, 1.6
    /// and query 1.5 give 1.6; query 1.7 gives 1.6. With no versions for the type, null is
    /// returned.
    /// </summary>
    internal static Version FindBestMatchingVersion(string queryType, Version queryVersion)
    {
        IEnumerable<Version> available = Enumerable.Empty<Version>();
        if (Cache.TryGetValue(queryType, out Dictionary<Version, SystemModule[]>? ent))
        {
            available = ent.Keys;
        }

        Version[] possibleVersions = DefineSearchRange(queryVersion, available.ToArray())
            .OrderByDescending(x => x).ToArray();

        Version lastVersion = possibleVersions.FirstOrDefault()!;

        // The first version which is bigger or equal than the desired one seems to be 
        // quite a good choice.
        // If there is no equal or bigger version the last version is the best one.
        foreach (Version version in possibleVersions)
        {
            if (version < queryVersion)
            {
                // last version was bigger than queryVersion
                return lastVersion;
            }
            lastVersion = version;
        }

        return lastVersion;
    }

    private static Dictionary<Version, SystemModule[]>? CreateEntryList(
        IEnumerable<ZipArchiveEntry> folder,
        string controllerTypeDirectory)
    {
        Dictionary<Version, SystemModule[]> dic = new();

        foreach (var grouping in folder.GroupBy(ze => GetVersionDirectory(ze, controllerTypeDirectory)))
        {
            if (Version.TryParse(grouping.Key, out Version? v))
            {
                dic[v] = grouping.Select(x => CreateSystemModule(x.FullName)).ToArray();
            }
        }

        return dic;
    }

    private static SystemModule CreateSystemModule(string fullName)
    {
        // Only the file name is kept; the delegate opens a fresh entry stream each time the
        // content is needed.
        return new SystemModule(Path.GetFileName(fullName), () => ReadEntry(fullName));
    }

    /// <summary>
    /// Narrows candidates to the query's major, then to its major and minor, widening back whenever
    /// a step would leave none. Example: query 2.3 against 1.9, 2.1, 2.3.4 keeps only 2.3.4.
    /// </summary>
    private static IEnumerable<Version> DefineSearchRange(Version queryVersion, Version[] availableVersions)
    {
        Version[] sameMajor = availableVersions.Where(x => x.Major == queryVersion.Major).ToArray();
        if (sameMajor.Length != 0)
        {
            Version[] sameMajorMinor = sameMajor.Where(x => x.Minor == queryVersion.Minor).ToArray();
            return sameMajorMinor.Length != 0 ? sameMajorMinor : sameMajor;
        }

        return availableVersions;
    }

    private static string GetControllerType(ZipArchiveEntry arg)
    {
        int index = arg.FullName.IndexOf('/');
        return arg.FullName.Substring(0, index);
    }

    private static string? GetRootFolder(string path)
    {
        int idx = path.IndexOf('/');
        if (idx < 0)
        {
            return null;
        }

        return path.Substring(0, idx);
    }

    private static string GetVersionDirectory(ZipArchiveEntry arg, string controllerDirectory)
    {
        // Strips the controller prefix and trailing slash, then keeps the first segment:
        // "A/1.2/x.src" gives "1.2", while the folder entry "A/1.2/" gives null and is dropped
        // because it does not parse.
        return GetRootFolder(arg.FullName.Substring(controllerDirectory.Length + 1).TrimEnd('/'));
    }

    private static void InitializeCache()
    {
        // Sorting by name length puts the controller folder entry first in each group; Skip(1)
        // removes it so only entries below that folder are grouped by version.
        foreach (var folder in from ze in Archive.Entries.OrderBy(x => x.FullName.Length)
                               group ze by GetControllerType(ze) into gr
                               select gr)
        {
            Cache[folder.Key] = CreateEntryList(folder.Skip(1), folder.Key);
        }
    }

    private static Stream? ReadEntry(string fullEntryName)
    {
        // Returns null when the named entry is not in the archive.
        return Archive.GetEntry(fullEntryName)?.Open();
    }
}
