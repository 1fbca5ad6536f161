using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Tool;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace BelneVel.ToolMediator
{
    /// <summary>
    /// A static utility class for utility methods used by A.D.E. and its tools.
    /// </summary>
    public static class ToolUtilities
    {
        /// <summary>
        /// Method that returns a valid path for a temporary folder.  This method creates the 
        /// folder.  The temporary folder will be created as a sub folder of the folder 
        /// returned by ApplicationPaths.TempPath with the specified sub path.  If any folder along the 
        /// path does not exist it will be created.  If there already is a folder at the specified path 
        /// then it will be removed and recreated.
        /// </summary>
        /// <param name="subPath">This is the path of the desired temporary folder relative to 
        /// ApplicationPaths.TempPath.</param>
        /// <returns>The full path to the new folder.</returns>
        /// <exception cref="ToolGeneralException">Throws a <see cref="ToolGeneralException"/> 
        /// if the temporary folder could not be created due to permission or disk problems.</exception>
        public static string CreateTemporaryFolder(string subPath)
        {
            string temporaryFolder;

            try
            {
                // A rooted subPath makes Path.Combine discard TempPath, so the folder that is
                // deleted and recreated can lie outside the temporary area.
                temporaryFolder = Path.Combine(Path.Combine(new string[] { ApplicationPaths.TempPath }), subPath);
                if (Directory.Exists(temporaryFolder))
                {
                    // Deleting recursively wipes any files left from an earlier run, so callers
                    // always get an empty folder; a file held open inside it makes Delete throw an
                    // IOException, which surfaces as ToolGeneralException.
                    Directory.Delete(temporaryFolder, true);
                }

                Directory.CreateDirectory(temporaryFolder);

            }
            catch (UnauthorizedAccessException uaex)
            {
                throw new ToolGeneralException(string.Format(CultureInfo.InvariantCulture, "Error creating tool project! {0}", uaex.Message));
            }
            catch (System.Security.SecurityException sex)
            {
                throw new ToolGeneralException(string.Format(CultureInfo.InvariantCulture, "Error creating tool project! {0}", sex.Message));
            }
            catch (IOException ioex)
            {
                throw new ToolGeneralException(string.Format(CultureInfo.InvariantCulture, "Error creating tool project! {0}", ioex.Message));
            }

            return temporaryFolder;
        }

        /// <summary>
        /// Method that returns a valid, unique path for a temporary folder, based on a given
        /// tool name.  This method creates the folder.  The temporary folder will be 
        /// created as a sub folder of the folder returned by ApplicationPaths.TempPath with the 
        /// specified name and a short random sub folder.
        /// </summary>
        /// <param name="toolName">The tool name used for the generated temporary folder.</param>
        /// <returns>The full path to the new folder.</returns>
        public static string CreateTemporaryToolFolder(string toolName)
        {
            return CreateTemporaryDirectory(toolName, 5);
        }

        /// <summary>
        /// Helpermethod to create a temporary directory with further subdirectory.
        /// The subdirectory is created with Guid code
        /// </summary>
        /// <param name="toolName">Name of the Tool</param>
        /// <param name="nameLength">Length of the guid that is used</param>
        /// <returns>Path to the temporary directory</returns>
        private static string CreateTemporaryDirectory(string toolName, int nameLength = 5)
        {
            //Counter for preventing an endless loop, if something goes wrong
            int count = 0;

            string temporaryToolPath = Path.Combine(ApplicationPaths.TempPath, toolName);

            // Only failed creations raise count, so if Directory.Exists keeps returning true for
            // every generated name the loop does not end on its own.
            while (count < 200)
            {
                // Guid "N"-style text has 32 hex digits, so Remove keeps only the first nameLength
                // of them; with the default 5 that gives about a million names, and a value above
                // 32 makes Remove throw.
                string temporaryFolder = Path.Combine(temporaryToolPath, Guid.NewGuid().ToString().Replace("-", "").Remove(nameLength));
                if (!Directory.Exists(temporaryFolder))
                {
                    try
                    {
                        Directory.CreateDirectory(temporaryFolder);

                        // Returning inside the try means a name that already exists on disk is
                        // never handed out by this method.
                        return temporaryFolder;
                    }
                    catch (Exception)
                    {
                        //The folder could not be created, incrementing the counter
                        ++count;

                        continue;
                    }
                }
            }

            //The directory could not be created, so the method should throw an exception
            throw new InvalidOperationException("A temmporary directory could not be created for tool " + toolName);
        }

        /// <summary>
        /// Returns the file version and product informations about the specified assembly. 
        /// </summary>
        /// <param name="fileName">The assembly from which the informations are read.</param>
        internal static System.Diagnostics.FileVersionInfo GetFileVersionInfoFromAssembly(string fileName)
        {
            string path = Path.Combine(Application.StartupPath, fileName);

            if (!File.Exists(path))
            {
                // When the file is not beside the executable, the name without its extension is
                // treated as an assembly name and resolved through the loader's probing, so
                // fileName must carry its extension for the first check to match.
                Assembly assembly = Assembly.ReflectionOnlyLoad(Path.GetFileNameWithoutExtension(fileName));
                path = assembly.Location;
            }

            return FileVersionInfo.GetVersionInfo(path);
        }
    }
}
