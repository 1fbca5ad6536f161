using System.IO;
using System.Linq;

namespace LanviTix.ObjectStoreMagic.PropertyEditor
{
    /// <summary>
    /// Checks of values entered in the controller's property box; each returns the error text, or
    /// null when the value is valid.
    /// </summary>
    internal static class Validation
    {
        /// <summary>
        /// A controller name must not be empty and, being also the name of the controller's folder
        /// in the project, must not contain characters a file name cannot hold.
        /// </summary>
        public static string ValidateControllerName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return "The controller name must not be empty.";
            }

            if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.Any(c => c == '/' || c == '\\'))
            {
                return $"The controller name '{name}' contains characters that are not allowed.";
            }

            return null;
        }
    }
}
