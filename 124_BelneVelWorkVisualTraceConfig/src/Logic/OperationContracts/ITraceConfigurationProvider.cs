using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Schema;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.WorkVisual.Trace.Config.DataContracts;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;

namespace BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts
{
    /// <summary>
    /// Provides access to all trace configurations.
    /// </summary>
    public interface ITraceConfigurationProvider
    {
        /// <summary>
        /// Removes the specified filepath.
        /// </summary>
        /// <param name="fileFullPath">The file full path.</param>
        /// <returns>
        /// <c>true</c> if the file has been deleted, otherwise <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">fileFullPath</exception>
        /// <exception cref="System.ArgumentException"> fileFullPath should contain the file's full path </exception>
        /// <exception cref="System.IO.IOException">File {0} does not exist</exception>
        /// <exception cref="System.IO.IOException"> Failed to delete the file {0}. </exception>
        bool Delete([NotNull] string fileFullPath);

        /// <summary>
        /// Gets all trace configuration information.
        /// </summary>
        /// <param name="dataDirectoryPath">The data directory path.</param>
        /// <param name="dataTemplateDirectoryPath">The data template directory path.</param>
        /// <param name="controllerVersion">The controller version.</param>
        /// <param name="controllerType">Type of the controller.</param>
        /// <param name="optionPackageDirectoryPath">The option package directory path.</param>
        /// <param name="currentTraceConfigurationSchemaFilePath">The current trace configuration schema file path.</param>
        /// <returns>
        /// The infos to all trace configurations from landalia, option packages and user defined.
        /// </returns>
        IList<TraceConfigurationFileInformation> GetTraceConfigurationInformationData(
            [NotNull] string dataDirectoryPath, 
            [NotNull] string dataTemplateDirectoryPath, 
            [NotNull] string controllerVersion, 
            ControllerType controllerType,
            [NotNull] string optionPackageDirectoryPath,
            [NotNull] string currentTraceConfigurationSchemaFilePath);

        /// <summary>
        /// Gets the trace config schema file path of controller version <paramref name="controllerVersion"/>.
        /// </summary>
        /// <param name="dataTemplateDirectoryPath">The data template directory path.</param>
        /// <param name="controllerVersion">The controller version.</param>
        /// <param name="controllerType">Type of the controller.</param>
        /// <returns>
        /// Returns the found trace config schema file path of controller version <paramref name="controllerVersion"/>.
        /// If file is not found an <see cref="FileNotFoundException"/> is thrown.
        /// </returns>
        string GetTraceConfigurationSchemaFilePath([NotNull] string dataTemplateDirectoryPath, [NotNull] string controllerVersion, ControllerType controllerType);

        /// <summary>
        /// Loads the trace file path in <paramref name="filePath"/> of type <paramref name="traceConfigurationType"/>.
        /// </summary>
        /// <param name="dataDirectoryPath">The work visual data directory path which can contain user defined trace configurations.</param>
        /// <param name="dataTemplateDirectoryPath">The work visual landalia trace configuration file path.</param>
        /// <param name="filePath">The file path.</param>
        /// <param name="traceConfigurationType">Type of the trace configuration.</param>
        /// <param name="controllerType">Type of the controller.</param>
        /// <param name="schemaFileName">Name of the schema file</param>
        /// <returns>Returns the deserialized <see cref="TraceConfiguration" /> object with the <paramref name="filePath" /> and validation information.</returns>
        DeserializationResult<TraceConfiguration> Load([NotNull] string dataDirectoryPath, 
            [NotNull] string dataTemplateDirectoryPath, string filePath, 
            TraceConfigurationType traceConfigurationType, ControllerType controllerType, string schemaFileName);

        /// <summary>
        /// Loads an trace configuration from a stream
        /// </summary>
        /// <param name="traceStream">The stream to load.</param>
        /// <returns>Returns the deserialized <see cref="TraceConfiguration" /> object with the <paramref name="traceStream" /> and validation information.</returns>
        DeserializationResult<TraceConfiguration> Load(Stream traceStream);
    }
}
