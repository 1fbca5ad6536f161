using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace BelneVel.PriviVik.Components
{
    /// <summary>
    /// Manages the default executable for the specified file path.
    /// </summary>
    public class DefaultExecutableManager
    {
        [DllImport("shell32.dll", EntryPoint = "FindExecutable")]
        private static extern int FindExecutable(string lpFile, string lpDirectory, [Out] StringBuilder lpResult);

        /// <summary>
        /// Checks if the registered executable is not same as the entry assembly.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>Returns true if the executable is available.</returns>
        private static bool HasExecutable(string path)
        {
            // True only when an executable is registered and it is not this application, so files
            // associated with this tool count as having no other handler.
            string executable = FindExecutable(path);
            return executable.Contains(Assembly.GetEntryAssembly().GetName().Name) == false && string.IsNullOrEmpty(executable) == false;
        }

        /// <summary>
        /// Gets the assoicated executable for the specified file path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>Returns the assoicated executable for the specified file path.</returns>
        private static string FindExecutable(string path)
        {
            // The shell writes the executable path into this buffer, so it must be allocated
            // before the call.
            const int maximumLengthOfPath = 1024;
            var result = new StringBuilder(maximumLengthOfPath);
            int executableValue = FindExecutable(path, string.Empty, result);
            // Values below 32 are shell32 error codes and are mapped to an empty string.
            if (executableValue < 32)
            {
                return string.Empty;
            }

            return result.ToString();
        }
    }
}
