using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace BelneVel.Common.OptionPackage
{
    /// <summary>
    ///     Check for valid file paths. The checks goes further than the .NET internal methods. For example the path "..\.target" or "::"
    ///     is valid for the .NET framework, but it is not a valid path for the C3 Controller.
    /// </summary>
    public static class LandaliaFilePathValidator
    {
        public static bool IsFilePathValid(string filePath)
        {
            if (filePath == null)
            {
                return false;
            }

            if (filePath.Trim() == string.Empty)
            {
                return false;
            }

            string path;
            string fileName;
            try
            {
                path = Path.GetDirectoryName(filePath);
                fileName = Path.GetFileName(filePath);
            }
            catch (ArgumentException)
            {
                return false;
            }

            // filepath must start with a [PHYSICAL DRIVE NAME]:\ because only absolute paths are supported 
            var reg = new Regex(@"^(?:([\w]+\:\\)[^:]*)$");
            if (!reg.IsMatch(filePath))
            {
                return false;
            }

            if (filePath.IndexOf(@"\\", StringComparison.InvariantCulture) >= 0)
            {
                // filePaths must not contain a double \\ because the internal parser only take one
                return false;
            }

            if (fileName.Trim() == string.Empty)
            {
                return false;
            }

            if (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                return false;
            }

            // filePaths must not contain individual escape characters, this is not supported by the C3 Controller
            if (fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || fileName.ToCharArray().All(f => f == '.'))
            {
                return false;
            }

            return true;
        }
    }
}
