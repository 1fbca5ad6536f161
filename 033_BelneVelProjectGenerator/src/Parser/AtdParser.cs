/*
 * Reads a tab-separated key file into an AtdParameter. Parse checks its arguments, ReadFile loads
 * the whole file as text, and ParseString matches every line against one regex. ParseString then
 * copies the value, and for some keys the description, of recognized keys into the matching
 * properties. Lines that don't fit the pattern and unknown keys are skipped, and a later line with
 * the same key overwrites an earlier one. The two keys checked at the end must be present,
 * otherwise an exception from MessageHelper is thrown.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.ProjectGenerator.Parser
{
  /// <summary>
  /// Result holder filled by ParseString; any property whose key line is absent stays null, except
  /// SerialNumberCabinet and MaterialNumberController, which ParseString requires.
  /// </summary>
  public class AtdParameter
  {
    public string SerialNumberCabinet { get; set; }
    public string TrafoName { get; set; }
    public string TrafoPath { get; set; }
    public string MaterialNumberController { get; set; }
    public string MaterialNumberRobot { get; set; }
    public string SerialNumberRobot { get; set; }
    public string MaterialDescriptionController { get; set; }
    public string MaterialDescriptionRobot { get; set; }
    public string CustomerNumber { get; set; }
    public string CustomerName { get; set; }
    public string DeliveryAddressCountry { get; set; }
    public string DeliveryAddressCity { get; set; }
    /// <summary>
    /// Set only by a ZZMULTICAB line; the description becomes an empty string, not null, when that
    /// line has no third column.
    /// </summary>
    [CanBeNull] public string MaterialNumberCabinet { get; set; }
    [CanBeNull] public string MaterialDescriptionCabinet { get; set; }
  }

  public class AtdParser : LightWeightService, IParser
  {
    public AtdParser(IServiceProvider serviceProvider) : base(serviceProvider) { }

    /// <summary>
    /// Accepts only a T that is exactly AtdParameter, so the as-cast at the end always yields the
    /// parsed object. Null and empty names are rejected by separate checks, and the second check
    /// only ever sees empty strings.
    /// </summary>
    public T Parse<T>(string fileName) where T : class
    {
      if (fileName == null)
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentException(nameof(fileName));
      }

      if (typeof(AtdParameter) != typeof(T))
      {
        throw new ArgumentOutOfRangeException("Wrong type parameter", nameof(T));
      }

      var fileContent = ReadFile(fileName);
      return ParseString(fileContent) as T;
    }

    private static string ReadFile(string fileName)
    {
      string fileContent;
      var fileInfo = new FileInfo(fileName);
      // A missing path raises the ConfigFileNotFound error. Otherwise the file is opened read-only
      // with FileShare.Read, so other readers may share it while writers are blocked, and the
      // stream is disposed after all text is read.
      if (!fileInfo.Exists)
      {
        throw MessageHelper.CreateException(ExceptionSource.FileSystem, ProjectGeneratorErrorCode.ConfigFileNotFound, fileName);
      }

      using (var reader = new StreamReader(fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.Read)))
      {
        fileContent = reader.ReadToEnd();
      }

      return fileContent;
    }

    /// <summary>
    /// Multiline makes ^ and $ apply per line. A line matches only with a non-whitespace name, a
    /// tab, a non-empty value, a second tab and an optional description, so KUNNR followed by a tab
    /// and a value but no second tab is ignored, as is a line with an empty value between two tabs.
    /// Value and description stop at \r, and .* swallows the rest, including the \r of CRLF
    /// endings.
    /// </summary>
    [SuppressMessage("ReSharper", "ArgumentsStyleLiteral")]
    private static readonly Regex MyRegex =
      new Regex(
        @"^(?<name>\S+)\t(?<value>[^\t\r\n]+)\t(?<description>[^\t\r\n]+)?.*$", 
        RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace |
        RegexOptions.Multiline | RegexOptions.Compiled);

    internal object ParseString(string sIniContent)
    {
      var matchCollection = MyRegex.Matches(sIniContent);

      var result = new AtdParameter();

      // Example: MATNR_SCHRANK, tab, " 12345 ", tab, "Short text" gives MaterialNumberController
      // "12345" and MaterialDescriptionController "Short text" after trimming.
      foreach (var match in matchCollection.Cast<Match>().Where(match => match != null))
      {
        // Keys are compared ordinally here, so despite IgnoreCase in the regex a lowercase key is
        // not recognized.
        switch (match.Groups["name"].Value)
        {
          case "ZZBEST_SERNR_SCH":
            result.SerialNumberCabinet = match.Groups["value"].Value.Trim();
            break;
          case "ZMADA_ZZTRAFO":
            result.TrafoName = match.Groups["value"].Value.Trim();
            break;
          case "ZMADA_ZZMADA":
            result.TrafoPath = match.Groups["value"].Value.Trim();
            break;
          case "MATNR_SCHRANK":
            result.MaterialNumberController = match.Groups["value"].Value.Trim();
            result.MaterialDescriptionController = match.Groups["description"].Value.Trim();
            break;
          case "ZZMULTICAB":
            result.MaterialNumberCabinet = match.Groups["value"].Value.Trim();
            result.MaterialDescriptionCabinet = match.Groups["description"].Value.Trim();
            break;
          case "MATNR_ROB":
            result.MaterialNumberRobot = match.Groups["value"].Value.Trim();
            result.MaterialDescriptionRobot = match.Groups["description"].Value.Trim();
            break;
          case "ZZROBSER":
            result.SerialNumberRobot = match.Groups["value"].Value.Trim();
            break;
          case "KUNNR":
            result.CustomerNumber = match.Groups["value"].Value.Trim();
            break;
          case "NAME1":
            result.CustomerName = match.Groups["value"].Value.Trim();
            break;
          case "ZZLAND1":
            result.DeliveryAddressCountry = match.Groups["value"].Value.Trim();
            break;
          case "ZZORT01":
            result.DeliveryAddressCity = match.Groups["value"].Value.Trim();
            break;
        }
      }

      // Only these two keys are required. A value of only spaces trims to an empty string and
      // still passes, since the check is for null alone.
      if (result.SerialNumberCabinet == null || result.MaterialNumberController == null)
      {
        throw MessageHelper.CreateException(ExceptionSource.Resource, ProjectGeneratorErrorCode.ATDInvalidContent);
      }

      return result;
    }
  }
}
