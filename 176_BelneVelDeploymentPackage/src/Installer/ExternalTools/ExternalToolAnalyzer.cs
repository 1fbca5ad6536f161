using System.Collections.Generic;
using System.IO;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.IO;
using JetBrains.Annotations;
using BelneVel.Contracts;
using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;

namespace BelneVel.DeploymentPackage.Installer.ExternalTools
{
    public class AnalyzedExternalToolExecutionData
    {
        /// <summary>
        /// Gets or sets the external tool execution meta data.
        /// </summary>
        /// <value>
        /// The external tool execution meta data.
        /// </value>
        public BaseExternalToolExecutionMetaData ExternalToolExecutionMetaData { get; set; }

        /// <summary>
        /// Gets or sets the MSI information.
        /// </summary>
        /// <value>
        /// The MSI information.
        /// </value>
        public MsiInformation MsiInformation { get; set; }

        /// <summary>
        /// Gets or sets the setup path.
        /// </summary>
        /// <value>
        /// The setup path.
        /// </value>
        public string SetupPath { get; set; }
    }

    /// <summary>Analyzes the setups of external tool executions.</summary>
    public class ExternalToolAnalyzer : IExternalToolAnalyzer
    {
        private readonly IFileSystemAccess fileSystemAccess;
        private readonly IMsiInformationReader msiInformationReader;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ExternalToolAnalyzer" /> class.
        /// </summary>
        /// <param name="msiInformationReader">Service for reading available languages from the MSI-Package</param>
        /// <param name="fileSystemAccess">The file system access.</param>
        /// <exception cref="System.ArgumentNullException">
        ///     msiInformationReader or fileSystemAccess are null.
        /// </exception>
        public ExternalToolAnalyzer([NotNull] IMsiInformationReader msiInformationReader, [NotNull] IFileSystemAccess fileSystemAccess)
        {
            if (msiInformationReader == null)
            {
                throw new System.ArgumentNullException(nameof(msiInformationReader));
            }

            if (fileSystemAccess == null)
            {
                throw new System.ArgumentNullException(nameof(fileSystemAccess));
            }

            this.msiInformationReader = msiInformationReader;
            this.fileSystemAccess = fileSystemAccess;
        }

        /// <summary>
        /// Gets the analyzed external tool executions.
        /// </summary>
        /// <param name="optionExternalToolExecutions">The option external tool executions.</param>
        public IEnumerable<OptionAnalyzedExternalToolExecution> GetAnalyzedExecutions(IEnumerable<OptionExternalToolExecution> optionExternalToolExecutions)
        {
            // Results are produced lazily, so file checks and MSI reads run only while the caller
            // enumerates, and run again on each enumeration.
            foreach (var optionExternalToolExecution in optionExternalToolExecutions)
            {
                var optionExternalAnalyzedAppData = new OptionAnalyzedExternalToolExecution { Execution = optionExternalToolExecution };
                // Each option yields one result that collects the analysed data for every
                // execution listed in its metadata.
                foreach (var toolExecution in optionExternalToolExecution.ExternalToolMetaData.ExternalToolExecutions)
                {
                    var executionData = new AnalyzedExternalToolExecutionData();
                    var setupPath = Path.Combine(optionExternalToolExecution.ExternalToolExecutionDirectory, toolExecution.Startup);
                    // A missing setup file aborts analysis with a FileNotFoundException that
                    // carries the path.
                    if (!this.fileSystemAccess.FileExists(setupPath))
                    {
                        throw new FileNotFoundException("Msi not found.", setupPath);
                    }

                    var msiInformation = this.msiInformationReader.GetMsiInformation(setupPath);
                    executionData.ExternalToolExecutionMetaData = toolExecution;
                    executionData.MsiInformation = msiInformation;
                    executionData.SetupPath = setupPath;

                    optionExternalAnalyzedAppData.AnalyzedExternalToolExecutionData.Add(executionData);
                }

                yield return optionExternalAnalyzedAppData;
            }
        }
    }
}
