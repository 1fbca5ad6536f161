using System;
using System.IO;
using System.Reflection;
using JetBrains.Annotations;

using BelneVel.CoreUtil.ExtensionMethods;

using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;


namespace BelneVel.InspectionPlanRunner.Implementation
{
    /// <summary>
    /// Provides functions to resolve unknown inspection function assemblies which are not part of the temp folder containing
    /// all config files.
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    public class InspectionFunctionAssemblyResolver : IDisposable
    {
        private readonly IInspectionLogger inspectionLogger;
        private readonly string inspectionFunctionsFolder;

        private bool executeResolving;

        /// <summary>
        /// The keys are lowercased assembly names. The values are not used. Lookup is done by key
        /// only.
        /// </summary>
        private readonly System.Collections.Hashtable unresolvedAssemblies = new System.Collections.Hashtable();
        private string checkedInspectionFunctionsFolder = string.Empty;


        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunctionAssemblyResolver" /> class.
        /// </summary>
        /// <param name="inspectionFunctionsFolder">The inspection functions folder.</param>
        /// <param name="inspectionLogger">The inspection logger.</param>
        public InspectionFunctionAssemblyResolver(
            string inspectionFunctionsFolder,
            [NotNull] IInspectionLogger inspectionLogger)
        {
            if (String.IsNullOrEmpty(inspectionFunctionsFolder))
            {
                throw new ArgumentException("Value cannot be null or empty.", "inspectionFunctionsFolder");
            }

            // The folder is checked once here. If it is created later, that does not turn
            // resolving on.
            this.inspectionLogger = inspectionLogger ?? throw new ArgumentNullException("inspectionLogger");
            this.inspectionFunctionsFolder = inspectionFunctionsFolder;

            CheckFolder();
            unresolvedAssemblies.Clear();

            // The handler stays attached until Dispose. Using this class in a using block limits
            // resolving to that scope.
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaching stops this instance from resolving assemblies and lets the domain
                // release its reference to it.
                AppDomain.CurrentDomain.AssemblyResolve -= OnAssemblyResolve;
            }
        }

        private void CheckFolder()
        {
            executeResolving = false;

            var dirInfo = new DirectoryInfo(inspectionFunctionsFolder);

            if (!dirInfo.Exists)
            {
                return;
            }

            executeResolving = true;
            // Only the existing folder is used, stored as a lowercased full path that is combined
            // with the assembly names.
            checkedInspectionFunctionsFolder = dirInfo.FullName.ToLowerInvariant();
        }

        private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            // The display name is lowercased so that the cache and file lookups ignore case.
            string arg = args.Name.ToLowerInvariant();

            if (!executeResolving)
            {
                return null;
            }

            // Remember assemblies that could not be resolved so that they
            // are not looked up over and over again.
            if (unresolvedAssemblies.ContainsKey(arg))
            {
                return null;
            }

            var assemblyName = new AssemblyName(arg);

            try
            {
                // Only the simple name is used. Version, culture and key do not affect which file
                // is chosen from the folder.
                string tmpString = Path.Combine(checkedInspectionFunctionsFolder, assemblyName.Name + ".dll");

                inspectionLogger.WriteInfo("Try to load assembly '{0}'.".FormatInvariant(tmpString));

                if (File.Exists(tmpString))
                {
                    // .ToLowerInvariant is given to ResolveEvent, because windows is not case sensitive and dlls can have the
                    // casing of their names changed from the resolution time. Since the resolve event is case sensitive this
                    // was producing a confusion and this way it is resolved.
                    Assembly returnValue = Assembly.Load(AssemblyName.GetAssemblyName(tmpString));
                    inspectionLogger.WriteInfo("Assembly '{0}' has been loaded.".FormatInvariant(tmpString));

                    return returnValue;
                }

                inspectionLogger.WriteWarning("Assembly '{0}' could not be found and therefore not be loaded!".FormatInvariant(tmpString));
            }
            catch (DirectoryNotFoundException directoryNotFoundException)
            {
                inspectionLogger.WriteWarning("Directory not found: {0}".FormatInvariant(directoryNotFoundException));
            }
            catch (IOException ioException)
            {
                inspectionLogger.WriteWarning("Assembly could not be loaded: {0}".FormatInvariant(ioException));
            }
            catch (BadImageFormatException badImageException)
            {
                inspectionLogger.WriteWarning("Assembly could not be loaded: {0}".FormatInvariant(badImageException));
            }

            // Every failure, including a file that was not found, is cached so that repeated
            // requests return null at once. The key is already lowercase.
            unresolvedAssemblies.Add(arg.ToLower(), null);

            return null;
        }
    }
}
