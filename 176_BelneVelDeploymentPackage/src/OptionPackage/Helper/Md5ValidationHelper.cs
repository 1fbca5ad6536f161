/*
 * Builds localized MD5 validation messages from a resource set in the assembly of
 * IDeviceInfoService, and pairs a validation result with file paths.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Text;

using BelneVel.CoreUtil.ExtensionMethods;


namespace BelneVel.DeploymentPackage.OptionPackage.Helper
{
  public static class Md5ValidationHelper
  {
    #region Static members

    private static ResourceManager resourceManager;

    /// <summary>
    /// Created on first use and reused afterwards.
    /// </summary>
    private static ResourceManager CommonResourceManager
    {
      get
      {
        if (resourceManager == null)
        {
          resourceManager = new ResourceManager("BelneVel.Contracts.OnlineServices.Common",
                                                typeof(Contracts.DeviceInfoService.IDeviceInfoService).Assembly);
        }

        return resourceManager;
      }
    }

    public static string GetValidationMessage(ValidationResult validationResult,
                                              string option,
                                              IEnumerable<string> parameter)
    {
      // Example: result R, option O and parameters a and b produce the failed header formatted
      // with O, then the text under key MD5ValidationResult_R, then a and b, each on its own line
      // with a trailing newline. If that key is missing, only R's name is returned.
      string md5Errors = string.Join("\n", parameter);

      string validationFailed =
        CommonResourceManager.GetString("MD5ValidationResult_ValidationFailed").FormatInvariant(option);

      string validationText = CommonResourceManager.GetString("MD5ValidationResult_" + validationResult.ToString());

      validationText = validationText != null ? validationFailed + "\n" + validationText + "\n" + md5Errors + "\n" : validationResult.ToString();

      return validationText;
    }
    #endregion
  }

  public class Md5ValidationItem
  {
    public ValidationResult ValidationResult { get; }

    public IEnumerable<string> FilePaths { get; }

    public Md5ValidationItem(ValidationResult validationResult,
                             IEnumerable<string> paths)
    {
      this.ValidationResult = validationResult;
      this.FilePaths = paths;
    }
  }
}
