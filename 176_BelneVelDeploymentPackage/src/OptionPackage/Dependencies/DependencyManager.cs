namespace BelneVel.DeploymentPackage.OptionPackage.Dependencies {
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.IO;
  using System.Linq;

  using BelneVel.Atoms.Device;
  using BelneVel.AtomsServices.ExtensionMethods;
  using BelneVel.Contracts.DeviceInfo;
  using BelneVel.Contracts.DeviceInfoService;
  using BelneVel.Contracts.OptionPackage;
  using BelneVel.CoreUtil.ExtensionMethods;
  using BelneVel.CoreUtil.IniParser;

  using Version = System.Version;

  public static class DependencyManager {
    /// <summary>
    /// Converts a KRC version to a version range for NuGet dependencies.
    /// </summary>
    /// <param name="version">KRC version. Must be in the Major.Minor (*Micro) format.</param>
    /// <returns>Version range in the NuGet version range format.</returns>
    /// <exception cref="FormatException">
    /// Given argument is not in the right format (Major.Minor).
    /// </exception>
    public static string ConvertKrcVersionToVersionRange(string version) {
      Version krcVersion;
      try {
        // System.Version accepts two to four numeric parts, so a bare "8" or a non-numeric string
        // ends up here as a FormatException.
        krcVersion = new Version(version);
      } catch (Exception exception) {
        throw new FormatException(
          string.Format("Version {0} is not in the valid format (Major.Minor)", version), exception);
      }

      // Two-part input such as "8.3" gives "[8.3;8.4)", covering every 8.3.x release but not 8.4.
      if (krcVersion.Revision == -1 && krcVersion.Build == -1) {
        return string.Format(
          CultureInfo.InvariantCulture, "[{0}.{1};{0}.{2})", krcVersion.Major, krcVersion.Minor, krcVersion.Minor + 1);
      }

      // Three-part input such as "8.3.7" gives "[8.3.7;8.3.8)". Four-part input falls through to
      // the FormatException below.
      if (krcVersion.Revision == -1) {
        return string.Format(
          CultureInfo.InvariantCulture,
          "[{0}.{1}.{2};{0}.{1}.{3})",
          krcVersion.Major,
          krcVersion.Minor,
          krcVersion.Build,
          krcVersion.Build + 1);
      }

      throw new FormatException(string.Format("Version {0} is not in the valid format (Major.Minor)", version));
    }

    /// <summary>
    /// Enumerates over the given Dependency Descriptions in an option packge and converts them to the legacy
    /// Dependency objects.
    /// </summary>
    /// <param name="dependencies">
    /// NuGet Dependency Descriptions read from NuGet package.
    /// </param>
    /// <returns>
    /// Dependency objects which represent the dependencies given by an OptionPackage.
    /// </returns>
    /// <exception cref="System.ArgumentNullException">Variable is NULL.</exception>
    public static IEnumerable<Dependency> GetDependencies(IList<IDependencyDescription> dependencies) {
      // Iteration is deferred, so a null list only throws once the caller starts enumerating.
      foreach (IDependencyDescription descr in dependencies) {
        Dependency dependency = new Dependency {
          Identifier = descr.Identifier,
          DependencyType = (DependencyType)Enum.Parse(typeof(DependencyType), descr.DependencyType, false),
          IgnoreDependencyInWoVOptionManagement = descr.IgnoreDependencyInWoVOptionManagement
        };

        foreach (IDependencyVersion krcVersion in descr.Versions) {
          var dependencyVersion = new DependencyVersion {
            Version = krcVersion.Version,
            IsSupported = krcVersion.IsSupported
          };

          dependency.Versions.Add(dependencyVersion);
        }

        yield return dependency;
      }
    }

    /// <summary>
    /// Enumerates over a dependent option names and converts them to the legacy Dependency objects.
    /// </summary>
    /// <param name="dependentOptions">
    /// List of dependent option names read from old <see cref="OptionData"/> in DB.
    /// </param>
    /// <returns>
    /// Dependency objects which represent the dependent options given by an OptionPackage.
    /// </returns>
    public static IEnumerable<Dependency> GetDependenciesFromDependentOptions(List<string> dependentOptions) {
      if (dependentOptions == null) {
        return Enumerable.Empty<Dependency>();
      }

      IEnumerable<Dependency> dependencies;
      // The changed-version report is thrown away here. Callers that need it should call
      // TryGetDependenciesFromDependentOptions directly.
      TryGetDependenciesFromDependentOptions(dependentOptions, out dependencies);
      return dependencies;
    }

    /// <summary>
    /// Extracts the controller dependency from setup ini file.
    /// </summary>
    /// <param name="path">Path to setup ini file.</param>
    /// <returns>
    /// A list with controller types.
    /// </returns>
    public static IEnumerable<Dependency> GetDependenciesFromSetupIni(string path) {
      var iniFileElements =
        IniFile.FromFile(path, null).GetElementsOfSection("Dependencies");
      if (iniFileElements == null) {
        yield break;
      }

      foreach (IniFileElement iniFileElement in iniFileElements) {
        if (!iniFileElement.Line.Contains("=")) {
          continue;
        }

        // Only the parts on either side of the first '=' are read. A value other than exactly "1"
        // counts as unsupported.
        string[] splittedLine = iniFileElement.Line.Split('=');
        string controllerType = splittedLine[0];
        bool isSupported = splittedLine[1] == "1";
        var dependency = new Dependency {
          DependencyType = DependencyType.OptionPackage,
          Identifier = controllerType
        };

        // An unsupported controller gets one blanket range covering all versions. A supported one
        // gets no versions at all.
        if (!isSupported) {
          dependency.Versions.Add(new DependencyVersion {
            IsSupported = false,
            Version = "[0.0;99.99]"
          });
        }

        yield return dependency;
      }
    }

    /// <summary>
    /// Extracts the supported krc version(s) from a collection of strings which are presumably
    /// contained within a version.ini file of an extracted option package which was created before
    /// the new option package release structure was introduced.
    /// </summary>
    /// <param name="versionIni">
    /// Contains the Key-Value pairs of a version.ini file.
    /// Has to be in the format of "Key=Value".
    /// </param>
    /// <returns>
    /// An instance of the Dependency class.
    /// </returns>
    public static IEnumerable<Dependency> GetDependenciesFromVersionIni(IEnumerable<string> versionIni) {
      return VersionIni.GetDependenciesFromVersionIni(versionIni, ConvertKrcVersionToVersionRange);
    }

    /// <summary>
    /// Tries to read a version.ini file and returns an instance of the <see cref="Dependency"/> class.
    /// </summary>
    /// <param name="versionIniPath">
    /// Path to the 'version.ini' file.
    /// </param>
    /// <returns>
    /// An instance of the Dependency class, which contains the dependency information from
    /// the version.ini file.
    /// </returns>
    public static IEnumerable<Dependency> GetDependenciesFromVersionIni(string versionIniPath) {
      if (!File.Exists(versionIniPath)) {
        return Enumerable.Empty<Dependency>();
      }

      using (var sr = new StreamReader(versionIniPath)) {
        string fullText = sr.ReadToEnd();
        // Splitting on both '\r' and '\n' with RemoveEmptyEntries handles CRLF and LF files alike
        // without leaving empty lines.
        return GetDependenciesFromVersionIni(
          fullText.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries));
      }
    }

    /// <summary>
    /// Creates a new Dependency instance from a given supported krc version.
    /// The reason of this process is to update option packages that only contains the version
    /// string instead of dependencies field.
    /// </summary>
    /// <param name="supportedKrcVersion">
    /// The supported krc version.
    /// </param>
    /// <returns>
    /// Returns a dependency instance that holds the supported krc version.
    /// </returns>
    public static Dependency GetDependencyFromSupportedKrcVersion(string supportedKrcVersion) {
      if (string.IsNullOrEmpty(supportedKrcVersion)) {
        return null;
      }

      string[] supportedVersions = supportedKrcVersion.Split(',');
      Dependency dependency = null;

      foreach (string supportedVersion in supportedVersions) {
        // Each comma-separated entry goes through ConvertKrcVersionToVersionRange, so spaces or a
        // three-part version with a revision throw FormatException. Duplicate ranges are added
        // only once.
        string version = ConvertKrcVersionToVersionRange(supportedVersion);
        if (dependency == null) {
          dependency = new Dependency {
            DependencyType = DependencyType.ControllerVersion,
            Identifier = ControllerType.TP.ToString()
          };
        }

        if (dependency.Versions.All(v => v.Version != version)) {
          var dependencyVersion = new DependencyVersion {
            IsSupported = true,
            Version = version
          };

          dependency.Versions.Add(dependencyVersion);
        }
      }

      return dependency;
    }

    /// <summary>
    /// Enumerates over dependency names with version and converts them the legacy dependent options string.
    /// </summary>
    /// <param name="dependencies">
    /// List of dependency object, read from new <see cref="OptionData"/> in DB.
    /// </param>
    /// <returns>
    /// Dependent option strings.
    /// E.g. "MyPkg|1.1.2". supported values: (we ignore unsupported dependencies from ini file)
    /// MyPkg
    /// MyPkg|1.1.2
    /// </returns>
    public static IEnumerable<string> GetDependentOptionsFromDependencies(IList<Dependency> dependencies) {
      if (dependencies == null) {
        return Enumerable.Empty<string>();
      }

      var dependentOptions = new List<string>();
      foreach (Dependency optionPackageDependency in dependencies.Where(
        dependency => dependency.DependencyType == DependencyType.OptionPackage)) {
        // A package with no version entries becomes the bare name. Otherwise only the first
        // supported range is kept, and a package with only unsupported ranges is dropped.
        if (!optionPackageDependency.Versions.Any()) {
          dependentOptions.Add(optionPackageDependency.Identifier);
        } else {
          DependencyVersion version =
            optionPackageDependency.Versions.FirstOrDefault(v => v.IsSupported);

          if (version != null) {
            dependentOptions.Add(string.Format(
              CultureInfo.InvariantCulture,
              "{0}|{1}",
              optionPackageDependency.Identifier,
              version.Version));
          }
        }
      }

      return dependentOptions;
    }

    /// <summary>
    /// Sorts the corresponding controller version strings ascending and creates a single string including all
    /// not supported krc versions.
    /// </summary>
    /// <param name="dependencies">
    /// The dependency description list which are provided by a nuget package.
    /// </param>
    /// <param name="controllerType">
    /// The controller type (TP, RSI, VIRTUAL...).
    /// </param>
    /// <returns>
    /// Returns a concatenated string of krc version which are not supported by the option package.
    /// If the dependencies are exclusive to the inverted controller type "*" will be returned.
    /// </returns>
    public static string GetNotSupportedControllerVersion(
      IEnumerable<IDependencyDescription> dependencies,
      ControllerType controllerType) {
      if (controllerType == ControllerType.TP) {
        return string.Join(
          ",",
          GetKrcVersionStringByIsSupportedFlag(dependencies, controllerType, false).ToArray());
      }

      // The sequence is materialized once because it is enumerated up to twice below.
      var descriptions = dependencies as IList<IDependencyDescription> ?? dependencies.ToList();
      if (
        DependenciesAreControllerExclusive(descriptions, InvertControllerTypeForDependencies(controllerType))) {
        return "*";
      }

      return string.Join(
        ",",
        GetKrcVersionStringByIsSupportedFlag(descriptions, controllerType, false).ToArray());
    }

    /// <summary>
    /// Sorts the corresponding controller version strings ascending and creates a single string including all
    /// supported krc versions.
    /// </summary>
    /// <param name="dependencies">
    /// The dependency description list which are provided by a nuget package.
    /// </param>
    /// <param name="controllerType">
    /// The controller type (TP, RSI, VIRTUAL...).
    /// </param>
    /// <returns>
    /// Returns a concatenated string of all supported krc versions.
    /// </returns>
    public static string GetSupportedControllerVersion(
      IEnumerable<IDependencyDescription> dependencies,
      ControllerType controllerType) {
      var descriptions = dependencies as IList<IDependencyDescription> ?? dependencies.ToList();

      // Supported versions of this type, minus those marked not supported for the inverted type. A
      // "*" result from that call matches no version string, so nothing is removed for it.
      return SymSetDiffControllerVersionString(
        GetKrcVersionStringByIsSupportedFlag(descriptions, controllerType, true),
        GetNotSupportedControllerVersion(descriptions, InvertControllerTypeForDependencies(controllerType)).Split(
          new[] {
            ','
          }, StringSplitOptions.RemoveEmptyEntries));
    }

    /// <summary>
    /// Checks whether the dependencies property of the given OptionData doesn't contain any elements.
    /// </summary>
    /// <param name="optionData">
    /// OptionData whose Dependencies property should be checked.
    /// </param>
    /// <returns>
    /// True if an update is necessary, else false.
    /// </returns>
    public static bool IsUpdateForDependenciesRequired(OptionData optionData) {
      // Throws when Dependencies is null. Callers must pass a populated list.
      return !optionData.Dependencies.Any();
    }

    /// <summary>
    /// Checks whether an update from the legacy dependent options to the new Dependencies
    /// is required. Such legacy values might exist due to the update scripts which don't update
    /// the data model stored in the database.
    /// </summary>
    /// <param name="optionData">
    /// OptionData whose Dependencies and DependentOptions should be compared.
    /// </param>
    /// <returns>
    /// True if an update is necessary, else false.
    /// </returns>
    /// <exception cref="System.ArgumentNullException">
    /// Thrown when a variable is NULL.
    /// </exception>
    public static bool IsUpdateFromDependentOptionsRequired(OptionData optionData) {
      if (optionData == null) {
        throw new ArgumentNullException("optionData");
      }

      if (optionData.DependentOptions == null || !optionData.DependentOptions.Any()) {
        return false;
      }

      List<Dependency> dependencies = optionData.Dependencies;
      if (dependencies == null || !dependencies.Any()) {
        return true;
      }

      // An update is needed only when no existing dependency is of the option-package kind.
      // Controller-only dependencies do not count.
      return dependencies.All(dep => dep.DependencyType != DependencyType.OptionPackage);
    }

    /// <summary>
    /// Checks whether an update from the legacy supported krc versions to the new Dependencies
    /// is required. Such legacy values might exist due to the update scripts which don't update
    /// the data model stored in the database.
    /// </summary>
    /// <param name="optionData">
    /// OptionData whose Dependencies and SupportedKrcVersion should be compared.
    /// </param>
    /// <returns>
    /// True if an update is necessary, else false.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    /// Thrown when a variable is NULL.
    /// </exception>
    public static bool IsUpdateFromSupportedKrcVersionRequired(OptionData optionData) {
      if (optionData == null) {
        throw new ArgumentNullException("optionData");
      }

      if (string.IsNullOrEmpty(optionData.SupportedKrcVersion)) {
        return false;
      }

      List<Dependency> dependencies = optionData.Dependencies;
      if (dependencies == null || !dependencies.Any()) {
        return true;
      }

      // An update is needed unless a controller-version dependency already names a known
      // controller type.
      return !dependencies.Any(
        dep => dep.DependencyType == DependencyType.ControllerVersion && dep.Identifier.IsControllerType());
    }

    /// <summary>
    /// Enumerates over a given dependency names string and converts them to the legacy Dependency objects.
    /// </summary>
    /// <param name="dependentOptions">
    /// List of dependent option names. E.g. expected string "MyPkg|1.1.2"
    /// </param>
    /// <param name="dependencies">
    /// Out. The dependencies created from the dependent options.
    /// </param>
    /// <returns>
    /// The changedVersions.
    /// </returns>
    public static IEnumerable<ChangedVersion> TryGetDependenciesFromDependentOptions(
      List<string> dependentOptions,
      out IEnumerable<Dependency> dependencies) {
      var changedVersions = new List<ChangedVersion>();

      if (dependentOptions == null) {
        dependencies = Enumerable.Empty<Dependency>();
        return changedVersions;
      }

      var parsedDependencies = new List<Dependency>();
      foreach (string dependentOption in dependentOptions) {
        var parser = new DependencyParser(dependentOption);

        // A bare package name leaves VersionString null. Parsing that depends on
        // NuGetVersionParser accepting it.
        ParsedDependencyVersion parsedVersion = NuGetVersionParser.Parse(parser.VersionString);

        parsedVersion.MaximumVersion = TrimVersionToFieldCountThree(
          parsedVersion.MaximumVersion,
          parser.OptionPackageName,
          changedVersions);

        parsedVersion.MinimumVersion = TrimVersionToFieldCountThree(
          parsedVersion.MinimumVersion,
          parser.OptionPackageName,
          changedVersions);

        string nuGetVersion = NuGetVersionParser.ToNuGetVersion(parsedVersion);

        var dependencyVersions = new List<DependencyVersion> {
          new DependencyVersion {
            IsSupported = true,
            Version = nuGetVersion
          }
        };

        var dependency = new Dependency {
          DependencyType = DependencyType.OptionPackage,
          Identifier = parser.OptionPackageName,
          Versions = dependencyVersions
        };
        parsedDependencies.Add(dependency);
      }

      dependencies = parsedDependencies;
      return changedVersions;
    }

    /// <summary>
    /// Updates all dependencies of the option package.
    /// </summary>
    /// <param name="optionData">
    /// The option data which dependencies should be checked.
    /// </param>
    public static void UpdateDependenciesIfRequired(OptionData optionData) {
      if (IsUpdateForDependenciesRequired(optionData)) {
        optionData.Dependencies = GetDependenciesFromDependentOptions(optionData.DependentOptions).ToList();
      }
    }

    private static void AddToSupportedKrcVersion(ICollection<string> versionList, Version version, int fieldCount) {
      // Version.ToString throws ArgumentException when fieldCount exceeds the parts the version
      // has, so the field count must match what was parsed.
      string toAdd = version.ToString(fieldCount);
      if (versionList.Contains(toAdd)) {
        return;
      }

      versionList.Add(toAdd);
    }

    private static bool DependenciesAreControllerExclusive(
      IEnumerable<IDependencyDescription> dependencyDescriptions,
      ControllerType exclusiveControllerType) {
      return dependencyDescriptions.Where(
        description => description.DependencyType.Equals(
                         DependencyType.ControllerVersion.ToString(), StringComparison.InvariantCultureIgnoreCase)
                       && description.Identifier != "WorkVisual").All(
                         description => description.Identifier.Equals(
                           exclusiveControllerType.ToString(), StringComparison.InvariantCultureIgnoreCase));
    }

    private static int GetFieldCount(string minimumVersion, string maximumVersion) {
      Version maximum = new Version(maximumVersion);
      Version minimum = new Version(minimumVersion);
      // Build is -1 when a version has only Major.Minor. The smaller count wins, so "[8.3;8.4.2)"
      // is walked by minor.
      int maximumFieldCount = maximum.Build >= 0 ? 3 : 2;
      int minimumFieldCount = minimum.Build >= 0 ? 3 : 2;
      return Math.Min(maximumFieldCount, minimumFieldCount);
    }

    private static IList<string> GetKrcVersionStringByIsSupportedFlag(
      IEnumerable<IDependencyDescription> dependencies,
      ControllerType controllerType,
      bool isSupported) {
      IDependencyDescription intendedDependency = dependencies.FirstOrDefault(
        dependency =>
        dependency.DependencyType == DependencyType.ControllerVersion.ToString()
        && dependency.Identifier.Equals(controllerType.ToString(), StringComparison.InvariantCultureIgnoreCase));

      if (intendedDependency == null) {
        return new List<string>();
      }

      var supportedKrcVersion = new List<string>();
      var supportedVersions = intendedDependency.Versions.Where(v => v.IsSupported == isSupported).ToList();

      foreach (IDependencyVersion dependency in supportedVersions) {
        string currentString = dependency.Version;
        if (string.IsNullOrEmpty(currentString)) {
          continue;
        }

        ParsedDependencyVersion parsedCurrentString = NuGetVersionParser.Parse(currentString);
        Version maxVersion = new Version(parsedCurrentString.MaximumVersion).NormalizeVersion();
        Version minVersion = new Version(parsedCurrentString.MinimumVersion).NormalizeVersion();
        Version tempVersion = minVersion;

        int fieldCount = GetFieldCount(parsedCurrentString.MinimumVersion, parsedCurrentString.MaximumVersion);
        // A micro-level range that spans minors, such as "[8.3.1;8.5.0)", is walked by minor
        // instead, giving 8.3, 8.4.
        if (fieldCount == 3 && minVersion.Minor != maxVersion.Minor) {
          fieldCount = 2;
        }

        if (parsedCurrentString.MinimumIncluded) {
          AddToSupportedKrcVersion(supportedKrcVersion, tempVersion, fieldCount);
        }

        // Steps from the minimum one unit at a time. For "[8.3;8.6)" this yields 8.3, 8.4, 8.5. An
        // unbounded or very large maximum makes the loop long.
        tempVersion = GetNextVersion(tempVersion, fieldCount);
        while (IsVersionInRange(
          tempVersion, maxVersion, fieldCount, parsedCurrentString.MaximumIncluded)) {
          AddToSupportedKrcVersion(supportedKrcVersion, tempVersion, fieldCount);
          tempVersion = GetNextVersion(tempVersion, fieldCount);
        }
      }

      // Sorting numerically keeps "8.10" after "8.9". Every entry must parse as a System.Version.
      supportedKrcVersion.Sort(new VersionStringOrderer());

      return supportedKrcVersion;
    }

    private static Version GetNextVersion(Version version, int fieldCount) {
      return fieldCount == 2
               ? new Version(version.Major, version.Minor + 1).NormalizeVersion()
               : new Version(version.Major, version.Minor, version.Build + 1).NormalizeVersion();
    }

    private static bool IsVersionInRange(Version version, Version maxVersion, int fieldCount, bool maxIncluded) {
      if (version < maxVersion) {
        return true;
      }

      // Once version reaches maxVersion, only an inclusive upper bound adds that boundary version
      // itself.
      if (fieldCount == 2 && version.Minor == maxVersion.Minor && maxIncluded) {
        return true;
      }

      return fieldCount == 3 && version.Build == maxVersion.Build && maxIncluded;
    }

    private static ControllerType InvertControllerTypeForDependencies(ControllerType sourceControllerType) {
      switch (sourceControllerType) {
        case ControllerType.VIRTUAL:
          return ControllerType.RSIVIRTUAL;
        case ControllerType.RSIVIRTUAL:
          return ControllerType.VIRTUAL;
        default:
          // TP and every other type map to TP.
          return ControllerType.TP;
      }
    }

    private static string SymSetDiffControllerVersionString(
      ICollection<string> supportedKrcVersions,
      IEnumerable<string> notSupportedKrcVersions) {
      // This is a one-sided difference, not a symmetric one. The filter runs lazily while the loop
      // removes from supportedKrcVersions, which must allow that.
      IEnumerable<string> versionsToRemove = notSupportedKrcVersions.Where(supportedKrcVersions.Contains);

      foreach (string version in versionsToRemove) {
        supportedKrcVersions.Remove(version);
      }

      return string.Join(",", supportedKrcVersions.ToArray());
    }

    private static string TrimVersionToFieldCountThree(
      string versionString,
      string dependencyIdentifier,
      ICollection<ChangedVersion> convertedVersions) {
      int dotCount = 0;
      foreach (char character in versionString) {
        if (character == '.') {
          ++dotCount;
        }
      }

      // A single dot means Major.Minor, which is returned untouched. A null string throws in the
      // loop above.
      if (dotCount == 1) {
        return versionString;
      }

      Version version = new Version(versionString);
      if (version.Revision != -1) {
        string newVersionString = version.ToString(3);
        convertedVersions.Add(
          new ChangedVersion {
            DependencyIdentifier = dependencyIdentifier,
            SourceVersion = versionString,
            TargetVersion = newVersionString
          });
        return newVersionString;
      }

      return versionString;
    }

    private class VersionStringOrderer : IComparer<string> {
      int IComparer<string>.Compare(string x, string y) {
        // Throws on strings that are not versions. The list only ever holds ToString output of
        // Version objects.
        Version versionX = new Version(x);
        Version versionY = new Version(y);

        return versionX.CompareTo(versionY);
      }
    }
  }
}
