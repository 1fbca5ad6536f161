using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.CoreUtil.Logging;
using Syritia.Components;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces
{
    /// <summary>
    /// A collection of helper methods that can be consumed by action executors.
    /// </summary>
    public interface IActionUtilities
    {
        /// <summary>
        /// Appends the given marker comments to the beginning and end of whatToRemoveContent, and returns a new string.
        /// </summary>
        /// <param name="actionMarker">The markers to add.</param>
        /// <param name="whatFileContent">Content of the file to add markers to.</param>
        /// <returns>the resulting string.</returns>
        string AddMarkerToWhatFileContent(ActionMarker actionMarker, string whatFileContent);

        /// <summary>
        /// Creates and action marker from the <paramref name="dataContext"/> object.
        /// </summary>
        /// <param name="dataContext">The action data context.</param>
        /// <returns>The created action marker.</returns>
        ActionMarker CreateActionMarkerFromWhatFileContent(IActionExecutionDataContext dataContext);

        /// <summary>
        /// Gets a specific block from target file.
        /// </summary>
        /// <param name="targetFileContent">A list of the target lines.</param>
        /// <param name="starts">The collection of start marker to search for.</param>
        /// <param name="ends">The end marker to search for.</param>
        /// <returns>The block as <see cref="string"/> if found, otherwise null.</returns>
        string GetSpecificBlock(List<string> targetFileContent, IEnumerable<string> starts, IEnumerable<string> ends);

        /// <summary>
        /// Gets the INI file section that contains the given property with the given value from the given INI-formatted-content.
        /// </summary>
        /// <param name="content">The INI-formatted content to search.</param>
        /// <param name="property">The name of the property to look for.</param>
        /// <param name="value">The value of the property to look for.</param>
        /// <returns>The INI section that contains the given property with the given value.</returns>
        string GetIniSectionByValue(string content, string property, string value);

        /// <summary>
        /// Gets the INI file section from the given section name within the given INI-formatted content.
        /// </summary>
        /// <param name="content">The INI-formatted content to search.</param>
        /// <param name="sectionHeader">The name of the section to search within the content.</param>
        /// <returns>The INI section that exists in the given content under the given section header, or an empty string if no section exists under the given name.</returns>
        string GetIniSectionByHeader(string content, string sectionHeader);

        /// <summary>
        /// Gets the names of all sections within the given INI-formatted string.
        /// </summary>
        /// <param name="content">The INI-formatted content.</param>
        /// <returns>All section names as specified within the content.</returns>
        IEnumerable<string> GetIniSectionNames(string content);

        /// <summary>
        /// Checks wether the target file contains the given INI section.
        /// </summary>
        /// <param name="context">The action execution context</param>
        /// <returns>True if the target file contains the given INI section, false otherwise.</returns>
        bool IniFileContainsSection(IActionExecutionDataContext context);

        /// <summary>
        /// Gets a collection of possible matches.
        /// </summary>
        /// <param name="targetFileContent">The target file as a collection.</param>
        /// <param name="begin">All possible start markers to search for.</param>
        /// <param name="end">A enumeration of end markers to search for.</param>
        /// <returns>A collection of matches. If no matches where found an empty list with no matches is returned.</returns>
        List<string> GetMultipleMatches(List<string> targetFileContent, ICollection<string> begin, ICollection<string> end);

        /// <summary>
        /// Gets a specific block from target file depending on marker pair.
        /// </summary>
        /// <param name="actionMarker">The markers to search for.</param>
        /// <param name="targetFileContent">A list of the target lines.</param>
        /// <param name="reverse">Wether to search forwards or backwards.</param>
        /// <returns>An enumeration of the block.</returns>
        IEnumerable<string> GetTargetFileBlock(ActionMarker actionMarker, List<string> targetFileContent, bool reverse = false);

        /// <summary>
        /// Replaces all possible folds with the real values
        /// </summary>
        /// <param name="targetCollection">A enumeration of target lines.</param>
        /// <param name="actionMarker">The markers to search for.</param>
        /// <returns>The target file content where every fold is realized.</returns>
        List<string> ReplaceFolds(List<string> targetCollection, ActionMarker actionMarker);

        /// <summary>
        /// Tries to log in a log in a logger if it is not null.
        /// This is needed to offer the possibility to log messages in a file manipulation executor if no logger is given.
        /// </summary>
        /// <param name="logger">The logger to log with. Will not be executed if the logger is null.</param>
        /// <param name="level">The log level of the logger</param>
        /// <param name="errors">All errors of the current manipulation. Need to be filtered according to the log level.</param>
        /// <param name="targetFilePath">The current target file path</param>
        /// <param name="fileManipulationIdentifier">The current file manipulation identifier</param>
        /// <param name="message">The message to log.</param>
        /// <param name="arguments">Some arguments to enrich the message.</param>
        void TryLog(ILogger logger, MessageSeverity level, ICollection<FileManipulationError> errors, string targetFilePath, string fileManipulationIdentifier, string message, params object[] arguments);

        /// <summary>
        /// Tries to log in a log in a logger if it is not null.
        /// This is needed to offer the possibility to log messages in a file manipulation executor if no logger is given.
        /// Calls the <see cref="ILogger"/> function if created. 
        /// </summary>
        /// <param name="logger">The logger to log with. Will not be executed if the logger is null.</param>
        /// <param name="level">The log level of the logger</param>
        /// <param name="message">The message to log.</param>
        /// <param name="arguments">Some arguments to enrich the message.</param>
        void TryLog(ILogger logger, MessageSeverity level, string message, params object[] arguments);

        /// <summary>
        /// Determines if the <paramref name="whatFileContent"/> contains folds according to the <paramref name="actionMarker"/>
        /// </summary>
        /// <param name="actionMarker">The action marker which may references those folds.</param>
        /// <param name="whatFileContent">The file content to search the folds in.</param>
        /// <returns>True if folds are contained</returns>
        bool WhatFileContainsFolds(ActionMarker actionMarker, string whatFileContent);

        /// <summary>
        /// Gets the history by all possible versions.
        /// </summary>
        /// <typeparam name="T">The history type to get.</typeparam>
        /// <param name="history">The history which contains the data.</param>
        /// <returns>A list of type history with respect of the version.</returns>
        List<T> GetHistoryValues<T>(ChangedValuePair history);

        /// <summary>
        /// Determines if a value was changed.
        /// </summary>
        /// <param name="currentValue">The current value to check.</param>
        /// <param name="oldValue">The old value as reference.</param>
        /// <returns>True if a value was changed, else false.</returns>
        bool HasValueChanged(string currentValue, string oldValue);

        /// <summary>
        /// Determines if a value was changed.
        /// </summary>
        /// <param name="currentValue">The current value to check.</param>
        /// <param name="oldValues">The old values as reference.</param>
        /// <returns>True if a value was changed, else false.</returns>
        bool HasValueChanged(string currentValue, List<string> oldValues);
    }
}
