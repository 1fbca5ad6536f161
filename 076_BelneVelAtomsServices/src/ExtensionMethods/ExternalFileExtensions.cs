using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.ExternalFiles;

namespace BelneVel.AtomsServices.ExtensionMethods
{
  /// <summary>
  /// Extension methods for <see cref="IExternalFile"/>.
  /// </summary>
  public static class ExternalFileExtensions
  {
    /// <summary>
    /// Gets the <see cref="ExternalFileAccessor.FlagPrefix"/>_IGNORE_HISTORY_REINSTALL XML node value
    /// which determines if file history should be considered during reinstallation.
    /// Valid for robot and PLC list files only. Default value is <c>false</c>.
    /// </summary>
    public static bool GetIgnoreFileHistoryOnReinstall(this IExternalFile externalFile)
    {
      // The flag name is FlagPrefix followed by "_IGNORE_HISTORY_REINSTALL". The reading is
      // delegated to ExternalFileAccessor so all flag lookups share one place.
      return ExternalFileAccessor.GetIgnoreFileHistoryOnReinstall(externalFile);
    }

    /// <summary>
    /// Gets the <see cref="ExternalFileAccessor.FlagPrefix"/>_IGNORE_HISTORY_UPDATE XML node value
    /// which determines if file history should be considered during update.
    /// Valid for robot and PLC list files only.  Default value is <c>false</c>.
    /// </summary>
    public static bool GetIgnoreFileHistoryOnUpdate(this IExternalFile externalFile)
    {
      // The flag is read through the shared accessor, with the "_IGNORE_HISTORY_UPDATE" suffix,
      // and is independent of the reinstall flag.
      return ExternalFileAccessor.GetIgnoreFileHistoryOnUpdate(externalFile);
    }

    /// <summary>
    /// Gets the <see cref="ExternalFileAccessor.FlagPrefix"/>_HIDDEN XML node value
    /// which determines if this file shout be hidden in the KRC filesystem.
    /// Valid for robot and PLC list files only.  Default value is <c>false</c>.
    /// </summary>
    public static bool IsHidden(this IExternalFile externalFile)
    {
      // The flag name is FlagPrefix followed by "_HIDDEN". This is separate from
      // FileAttributes.Hidden on disk, and GetExternalFileProperty maps that one instead.
      return ExternalFileAccessor.GetHiddenFlag(externalFile);
    }

    /// <summary>
    /// Gets the <see cref="ExternalFileAccessor.FlagPrefix"/>_RO XML node value
    /// which determines if this file should be read only.
    /// Default value is <c>false</c>.
    /// </summary>
    public static bool IsReadOnly(this IExternalFile externalFile)
    {
      // The flag name is FlagPrefix followed by "_RO". Unlike the other flags, the summary gives
      // no file type limit for it.
      return ExternalFileAccessor.GetReadOnlyFlag(externalFile);
    }
  }
}
