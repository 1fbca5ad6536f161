namespace BelneVel.ProjectExtractor.Properties
{
  using System.Globalization;
  using System.Resources;

  /// <summary>
  /// The texts of the program (Resources.resx).
  /// </summary>
  internal static class Resources
  {
    private static ResourceManager resourceManager;

    internal static ResourceManager ResourceManager => resourceManager ?? (resourceManager = new ResourceManager("BelneVel.ProjectExtractor.Properties.Resources", typeof(Resources).Assembly));

    internal static CultureInfo Culture { get; set; }

    internal static string ExtractedFiles => ResourceManager.GetString("ExtractedFiles", Culture);

    internal static string NoFilesExtracted => ResourceManager.GetString("NoFilesExtracted", Culture);

    internal static string ExtractionDestination => ResourceManager.GetString("ExtractionDestination", Culture);

    internal static string StrongNameValidationKeysAreMissing => ResourceManager.GetString("StrongNameValidationKeysAreMissing", Culture);

    internal static string StrongNameValidationKeysAppliedSuccessfully => ResourceManager.GetString("StrongNameValidationKeysAppliedSuccessfully", Culture);

    internal static string LogDirectoryAccessDeniedWarning => ResourceManager.GetString("LogDirectoryAccessDeniedWarning", Culture);

    internal static string LogDirectoryExistsAsFileError => ResourceManager.GetString("LogDirectoryExistsAsFileError", Culture);

    internal static string SqlCeNotInstalled => ResourceManager.GetString("SqlCeNotInstalled", Culture);

    internal static string SqlCeInstalledSuccessfully => ResourceManager.GetString("SqlCeInstalledSuccessfully", Culture);

    internal static string StartExecutionInfoText => ResourceManager.GetString("StartExecutionInfoText", Culture);

    internal static string InvalidCommandLineArgumentsMessage => ResourceManager.GetString("InvalidCommandLineArgumentsMessage", Culture);

    internal static string PrerequisitesNotFulfilled => ResourceManager.GetString("PrerequisitesNotFulfilled", Culture);
  }
}
