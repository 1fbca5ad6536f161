using System;
using JetBrains.Annotations;
using BelneVel.Common.ApplicationServices.Dialogs;
using BelneVel.Common.ResourceAccess;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkVisual.Trace.Config.Util;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands
{
  /// <summary>
  /// Version comparison, parsing and rollback helpers shared by the create and save-as dialogs.
  /// </summary>
  public static class VersionHandlingHelper
  {
    public static bool DoesLoadedVersionDifferFromSelectedVersion([NotNull] ControllerVersionAdapter loadedVersion, [NotNull] string selectedVersion, ControllerType selectedType)
    {
      if (loadedVersion == null)
      {
        throw new ArgumentNullException("loadedVersion");
      }

      if (selectedVersion == null)
      {
        throw new ArgumentNullException("selectedVersion");
      }

      // Plain string comparison: "8.6.7" and "8.6.07" count as different.
      bool doesVersionChange = loadedVersion.DisplayVersion.Equals(selectedVersion) == false;
      bool doesControllerTypeChange = loadedVersion.ControllerType.Equals(selectedType) == false;
      return doesVersionChange || doesControllerTypeChange;
    }

    /// <summary>
    /// Diese Methode versucht nur die Versionsdaten zu extrahieren. Wenn das nicht möglich ist (bei einer gültigen Version ein Fehler),
    /// dann wird verhindert, dass die Konfiguration zuweisbar ist.
    ///
    /// Hier wird aus der <paramref name="firmwareVersion"/> der Versionsteil (x.y.z) extrahiert werden.
    /// In der DeviceInfo ist die Version nicht so einfach zu parsen und hängt noch das KRC-Kürzel an.
    /// </summary>
    /// <param name="firmwareVersion">Der Versionstring eines Controllers (z.B. "8.6.7 KRC b6")</param>
    /// <param name="parsedVersion">Die geparste gültige Version (z.B. "8.2.30")</param>
    /// <returns>Ob die Version geparst konnte</returns>
    public static bool TryParseThreeDigitsFromFirmwareVersion(string firmwareVersion, out string parsedVersion)
    {
      // Any parse exception is logged and turned into a false return, so callers need only check
      // the result.
      try
      {
        if (firmwareVersion == null)
        {
          parsedVersion = null;
          return false;
        }

        string krcVersion;
        BelneVel.Contracts.Version version = BelneVel.Contracts.Version.ExtendedParse(firmwareVersion, out krcVersion);
        // Keeps only major, minor and build, e.g. "8.6.7 KRC b6" gives "8.6.7"; the trailing part
        // is dropped.
        parsedVersion = "{0}.{1}.{2}".FormatInvariant(version.Major, version.Minor, version.Build);
        return true;
      }
      catch (Exception ex)
      {
        DebugLogger.WriteError("General", ex);
        parsedVersion = null;
        return false;
      }
    }

    /// <param name="selectedContainer">CreateFileDialog's or SaveAsDialog's ConfigurationContainer</param>
    /// <param name="loadedVersion">Version of the currently loaded trace configuration. Only used for rollback.</param>
    public static void HandleVersionWithInvalidFormat(ConfigurationContainer selectedContainer, ControllerVersionAdapter loadedVersion)
    {
      // Read before the rollback, since ReselectPreviousVersion overwrites EditableVersion.
      string invalidVersion = selectedContainer.EditableVersion;

      ReselectPreviousVersion(selectedContainer, loadedVersion);

      MessageLogger.WriteWarning(
        "General",
        Constants.InvalidControllerVersionFormat,
        null, invalidVersion);
    }

    /// <param name="selectedContainer">CreateFileDialog's or SaveAsDialog's ConfigurationContainer</param>
    /// <param name="loadedVersion">Version of the currently loaded trace configuration. Only used for rollback.</param>
    public static void HandleVersionWithoutFeature(
        IDialogService dialogService,
        IIndexedResourceAccessor resourceAccessor,
        ControllerType selectedControllerType,
        ConfigurationContainer selectedContainer,
        ControllerVersionAdapter loadedVersion)
    {
      // Built before the rollback so the message names the version the user entered, not the
      // restored one.
      string controllerTypeAndVersion = $"{selectedControllerType} {selectedContainer.EditableVersion}";

      ReselectPreviousVersion(selectedContainer, loadedVersion);

      dialogService.ModalMessageBox(
        resourceAccessor,
        Constants.NoFeatureForSpecifiedVersionHeader,
        MessageBoxSymbol.Warning,
        MessageBoxButtons.Ok,
        Constants.NoFeatureForSpecifiedVersionMessage,
        controllerTypeAndVersion,
        loadedVersion);

      MessageLogger.WriteWarning(
        "General",
        Constants.NoFeatureForSpecifiedVersionMessage,
        null, new object[] { controllerTypeAndVersion, loadedVersion });
    }

    /// <summary>
    /// Sets both the selected version and its editable text, keeping them in step so the
    /// version-differs check is false again.
    /// </summary>
    public static void ReselectPreviousVersion(ConfigurationContainer targetConfigContainer, ControllerVersionAdapter previousVersion)
    {
      targetConfigContainer.Version = previousVersion;
      targetConfigContainer.EditableVersion = previousVersion.DisplayVersion;
    }
  }
}
