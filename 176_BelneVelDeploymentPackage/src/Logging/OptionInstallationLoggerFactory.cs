/*
 * Hands out one OptionInstallationLogger per log file name, reuses it on later requests, and
 * creates loggers with the factory's append flag. It also keeps a list of additional log actions.
 * It pushes the whole list to every logger it holds whenever the list changes, and to each new
 * logger when it is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.DeploymentPackage.Logging
{
    public class OptionInstallationLoggerFactory : IOptionInstallationLoggerFactory
    {
        private readonly bool appendToLogFile;
        private readonly List<Action<LoggingCategory, string>> additionalLogActions = new List<Action<LoggingCategory, string>>();

        private readonly Dictionary<string, OptionInstallationLogger> loggerInstances = new Dictionary<string, OptionInstallationLogger>();

        public OptionInstallationLoggerFactory(bool appendToLogFile)
        {
            this.appendToLogFile = appendToLogFile;
        }

        public void CloseAllLogFileStreams()
        {
            // The underlying close is static, so it closes the streams of loggers from any
            // factory. Clearing the dictionary makes the next request build a new logger that
            // reopens the file, truncating it when appendToLogFile is false.
            OptionInstallationLogger.CloseAllLogFileStreams();
            loggerInstances.Clear();
        }

        /// <summary>
        /// Returns an IOptionInstallationLogger instance
        /// </summary>
        /// <param name="optionData">OptionData</param>
        /// <param name="type">Namespace specific type of the used package</param>
        public IOptionInstallationLogger GetLoggerInstance(OptionData optionData, OptionPackage.InstallationAction type)
        {
            string logFileName = LogFileNameCreator.GetLogFileName(optionData, type);
            // The key is the log file name, so repeated requests for the same option and action
            // return the same instance.
            if (!loggerInstances.ContainsKey(logFileName))
            {
                var optionInstallationLogger = new OptionInstallationLogger(optionData, type, this.appendToLogFile);
                // A new logger gets a copy of the current actions; later changes reach it through
                // AddAdditionalLogAction and ClearAdditionalLogActions.
                optionInstallationLogger.SetAdditionalLogActions(this.additionalLogActions);
                loggerInstances.Add(logFileName, optionInstallationLogger);
            }

            return loggerInstances[logFileName];
        }

        /// <summary>
        /// Returns an IOptionInstallationLogger instance
        /// </summary>
        /// <param name="optionDescription">IOptionsDescription</param>
        /// <param name="type">Namespace specific type of the used package</param>
        public IOptionInstallationLogger GetLoggerInstance(IOptionDescription optionDescription, OptionPackage.InstallationAction type)
        {
            string logFileName = LogFileNameCreator.GetLogFileName(optionDescription, type);
            if (!loggerInstances.ContainsKey(logFileName))
            {
                var optionInstallationLogger = new OptionInstallationLogger(optionDescription, type, this.appendToLogFile);
                optionInstallationLogger.SetAdditionalLogActions(this.additionalLogActions);
                loggerInstances.Add(logFileName, optionInstallationLogger);
            }

            return loggerInstances[logFileName];
        }

        public IOptionInstallationLogger GetAllOptionInstallationLoggerInstances()
        {
            return new AllOptionInstallationLogger(loggerInstances.Select(x => x.Value).OfType<IOptionInstallationLogger>());
        }

        public void AddAdditionalLogAction(Action<LoggingCategory, string> logAction)
        {
            this.additionalLogActions.Add(logAction);
            // Loggers hold their own copies of the list, so each one is refreshed with the full
            // list after the add.
            this.loggerInstances.ForEach(i => i.Value.SetAdditionalLogActions(this.additionalLogActions));
        }

        public void ClearAdditionalLogActions()
        {
            this.additionalLogActions.Clear();
            // Pushes the now-empty list, so every held logger stops calling the additional
            // actions.
            this.loggerInstances.ForEach(i => i.Value.SetAdditionalLogActions(this.additionalLogActions));
        }
    }
}
