/*
 * Opens project files into object stores and maintains the Explorer "Information" verb for the
 * provider file types in HKEY_CLASSES_ROOT. GetObjectStore configures the store and opens the
 * given project before returning it. RegistryManager checks whether a file's extension maps to a
 * type with a registered open command. For each provider it also adds or removes a shell verb
 * under RegistryToolName\shell\Information, whose command runs this executable with the selected
 * file. Adding also points the provider's extension key at that tool name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using BelneVel.AtomsServices.FileInfoProvider;
using Microsoft.Win32;

namespace BelneVel.PriviVik.Components
{
    public static class ObjectStoreProvider   
    {
        /// <summary>
        /// The archive type and the project extension are set before solution.Open, so the solution
        /// opens under that configuration; the returned store is already open.
        /// </summary>
        public static IObjectStore GetObjectStore(FileInfo projectPath)
        {
            var observation = new ObjectStore(new Component());
            var solution = observation.Solution;

            observation.Configuration.ArchiveType = "Syritia.Internal.Archive.SqlCeArchive, Syritia.ObjectStoreImpl";

            // The chained assignment also overwrites the shared static FileTypes.Project with this
            // file's extension, leading dot included; every call replaces it with the most recent
            // project's extension.
            observation.Configuration.ProjectExtension = FileTypes.Project = projectPath.Extension;

            solution.Open(projectPath.FullName);
            
            return observation;
        }
    }

    public static class RegistryManager
    {
        /// <summary>
        /// Checks whether the file type of the specified information has an open command.
        /// </summary>
        /// <param name="information">The information.</param>
        /// <returns>Returns true if an open command is registered.</returns>
        public static bool HasOpenCommand(IInformation information)
        {
            // Extension includes the leading dot, so a file "x.abc" opens HKCR\.abc, whose default
            // value names the registered type.
            var keyExtension = Registry.ClassesRoot.OpenSubKey(information.FileInfo.Extension, false);
            if (keyExtension == null)
            {
                return false;
            }

            // Convert.ToString turns a missing default value (null) into an empty string, which
            // returns false below.
            string toolName = Convert.ToString(keyExtension.GetValue(null));
            if (string.IsNullOrEmpty(toolName))
            {
                return false;
            }

            // For example, a default value "Tool.File" leads to HKCR\Tool.File\shell\open\command.
            var keyCommand = Registry.ClassesRoot.OpenSubKey(toolName + "\\shell\\open\\command", false);
            if (keyCommand == null)
            {
                return false;
            }

            // Only the presence of the command's default value is checked, not what it contains.
            return keyCommand.GetValue(null) != null;
        }

        /// <summary>
        /// Removes the context menu of file extensions.
        /// </summary>
        /// <param name="informationProviders">The information providers.</param>
        public static void RemoveContextMenuOfFileExtensions(List<IInformationProvider> informationProviders)
        {
            // The null-conditional opens skip a provider quietly when its tool key, shell key or
            // Information key is absent.
            foreach (var informationProvider in informationProviders)
            {
                var keyTool = Registry.ClassesRoot.OpenSubKey(informationProvider.RegistryToolName, true);

                var subKeyShell = keyTool?.OpenSubKey("shell", true);
                var subKeyInformation = subKeyShell?.OpenSubKey("Information", true);
                if (subKeyInformation != null)
                {
                    // DeleteSubKeyTree also removes the Command subkey added by
                    // AddContextMenuOfFileExtensions.
                    subKeyShell.DeleteSubKeyTree("Information");
                }
            }
        }

        /// <summary>
        /// Adds the context menu of file extensions.
        /// </summary>
        /// <param name="informationProviders">The information providers.</param>
        public static void AddContextMenuOfFileExtensions(List<IInformationProvider> informationProviders)
        {
            var applicationFileInfo = new FileInfo(Assembly.GetExecutingAssembly().Location);
            // The shell replaces %1 with the selected file's path; the quotes keep paths
            // containing spaces as single arguments.
            string registyCommandValue = string.Format(@"""{0}"" ""%1""", applicationFileInfo.FullName);

            // Failures are collected so that one provider cannot stop the others; after the loop
            // they are thrown together as one Exception, one message per line.
            var exceptions = new List<string>();
            foreach (var informationProvider in informationProviders)
            {
                // The extension key is written before the verb, so the extension points at
                // RegistryToolName.
                CreateDefaultFileExtensionClassRootIfNotCreated(informationProvider);
                var subKeyTool = Registry.ClassesRoot.CreateSubKey(informationProvider.RegistryToolName, RegistryKeyPermissionCheck.ReadWriteSubTree);

                if (subKeyTool == null)
                {
                    exceptions.Add(string.Format("The subkey {0} does not exist in the root class.", informationProvider.RegistryToolName));
                    continue;
                }

                var subKeyShell = subKeyTool.CreateSubKey("shell", RegistryKeyPermissionCheck.ReadWriteSubTree);

                if (subKeyShell != null)
                {
                    // The verb key's default value is the text the shell shows in the context
                    // menu.
                    subKeyShell.CreateSubKeyWithValue("Information", "Information");
                    var subKeyInformation = subKeyShell.OpenSubKey("Information", true);
                    if (subKeyInformation != null)
                    {
                        subKeyInformation.CreateSubKeyWithValue("Command", registyCommandValue);
                    }
                }
            }

            var exceptionStringBuilder = new StringBuilder();
            if (exceptions.Count > 0)
            {
                foreach (var exception in exceptions)
                {
                    exceptionStringBuilder.AppendLine(exception);
                }

                throw new Exception(exceptionStringBuilder.ToString());
            }
        }

        /// <summary>
        /// Creates the default file extension class root if not created.
        /// </summary>
        /// <param name="informationProvider">The information provider.</param>
        private static void CreateDefaultFileExtensionClassRootIfNotCreated(IInformationProvider informationProvider)
        {
            // CreateSubKey also opens an existing key, so the default value and Content Type are
            // written on every call.
            var subKeyFileExtension = Registry.ClassesRoot.CreateSubKey(informationProvider.FileExtension);
            if (subKeyFileExtension != null)
            {
                subKeyFileExtension.SetValue(string.Empty, informationProvider.RegistryToolName);
                // Remove(0, 1) drops the leading dot, so ".abc" gives "application/abc";
                // FileExtension must therefore be at least one character long.
                subKeyFileExtension.SetValue("Content Type", string.Format("application/{0}", informationProvider.FileExtension.Remove(0, 1)));
            }
        }

        /// <summary>
        /// Creates the subkey with the specified value.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="keyname">The keyname.</param>
        /// <param name="value">The value.</param>
        private static void CreateSubKeyWithValue(this RegistryKey parent, string keyname, string value)
        {
            // Creates or opens the key and sets its default value; a null key is skipped without
            // an error.
            var subKey = parent.CreateSubKey(keyname, RegistryKeyPermissionCheck.ReadWriteSubTree);
            subKey?.SetValue(string.Empty, value);
        }
    }
}
