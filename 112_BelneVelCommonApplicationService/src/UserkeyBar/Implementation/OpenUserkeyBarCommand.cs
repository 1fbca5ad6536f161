/*
 * A command that opens a userkey bar. It resolves a repository component by name, asks the owning
 * UserkeybarManager to open a bar ID from that repository, and remembers the last successful
 * request in the current user's registry. The command context selects the mode: normal opening,
 * clearing the remembered bar, or reopening the remembered bar by rewriting the parameters before
 * the normal path runs. Parameters are two strings, the repository component name and then the bar
 * ID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Syritia.Components;
using BelneVel.Common.ApplicationServices.Commands;
using BelneVel.Common.Tracing;
using Microsoft.Win32;

namespace BelneVel.Common.ApplicationServices.UserkeyBar.Implementation
{
    /// <summary>
    ///  This class represents an adecommand that is exposed by the userkeyBarManager.
    /// </summary>
    public class OpenUserkeyBarCommand : Command, ICheckableCommand
    {
        /// <summary>
        /// Parsed by name from the command context string; an absent or empty context means
        /// Default.
        /// </summary>
        public enum CommandExecutionMode
        {
            Default,
            ResetLastOpenedUserkeyBar,
            OpenLastRequestedKeyBar
        }

        private UserkeybarManager owner;
        private PrettyTraceSource trace =
            TraceSourceFactory.GetSource(PredefinedTraceSource.CommonApplicationServices);

        /// <summary>
        /// This global commandname is used to invoke this command from another component.
        /// </summary>
        public const string commandName = "UserkeyBarManager.OpenUserkeyBar";

        /// <summary>
        /// The path is relative to HKEY_CURRENT_USER. The value named by lastRequestedKeybarRegKey
        /// holds the remembered bar as "repository;barID".
        /// </summary>
        private const string userKeybarSettingsPath = @"SOFTWARE\BelneVel GmbH\SmartHMI\UserStatKeyBar";

        private const string lastRequestedKeybarRegKey = "LastRequestedKeybar";


        /// <summary>
        /// Null when no bar is remembered. Each assignment through LastRequestedKeyBar is also
        /// written to the registry.
        /// </summary>
        private KeyValuePair<string, string>? lastRequestedKeybar;
        /// <summary>
        /// Opened lazily by UserStatKeyBarSettingsStorage and then cached; it stays null if opening
        /// failed.
        /// </summary>
        private RegistryKey userKeyBarSettingsStorage;

        internal OpenUserkeyBarCommand(UserkeybarManager owner)
        {
            this.owner = owner;
            OriginalName = commandName;
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            CommandExecutionMode exeMode;
            // A non-Default mode returns Enabled without looking at the parameters. Default mode,
            // or no context, checks that the named repository component exists.
            if (TryParseCommandExecutionMode(context, out exeMode))
            {
                if (exeMode == CommandExecutionMode.Default)
                {
                    return GetOpenUserkeyBarCommandState((string) parameters[0], (string) parameters[1]);
                }
                return CommandStates.Enabled;
            }

            return GetOpenUserkeyBarCommandState((string) parameters[0], (string) parameters[1]);
        }

        /// <summary>
        /// Handles the invocation of the OpenUserkeyBarCommand.
        /// </summary>
        /// <param name="context">None.</param>
        /// <param name="parameters">Two parameters required. First a string with the id of the to
        /// load repository from where the keybar will be loaded. Second a string with the id of
        /// the userkeyBar to load.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            try
            {
                // Must run first, because it may rewrite parameters[0] and parameters[1] from
                // storage. It also ends the call in reset mode or when nothing usable is stored.
                if (!PrepareExecuteCommand(context, parameters))
                {
                    return;
                }

                IUserkeyBarRepository repository = null;

                // Checking availability first avoids calling GetComponent for an unknown name. A
                // component that is not an IUserkeyBarRepository leaves repository null.
                if (owner.ComponentFramework.IsComponentAvailable((string) parameters[0]))
                {
                    repository = owner.ComponentFramework.GetComponent((string) parameters[0]) as IUserkeyBarRepository;
                }

                var result = false;
                if (repository != null)
                {
                    result = owner.TryOpenUserkeyBar(repository, (string) parameters[1]);
                }

                // A failed open also clears the remembered bar, so a later reopen does not retry a
                // bar that could not be opened.
                if (result)
                {
                    LastRequestedKeyBar = new KeyValuePair<string, string>((string) parameters[0],
                        (string) parameters[1]);
                }
                else
                {
                    LastRequestedKeyBar = null;
                }
            }
            catch (Exception e)
            {
                // Any failure here, including an unknown context string rejected by Enum.Parse, is
                // traced and not rethrown.
                trace.WriteException(e, true, "unable to open userkey [{0}] bar from repsoitory [{1}]",
                    (string) parameters[0], (string) parameters[1]);
            }
        }

        private RegistryKey UserStatKeyBarSettingsStorage
        {
            get
            {
                // The key is created or opened only once and then reused. A failure leaves it
                // null, so the next access tries again.
                if (userKeyBarSettingsStorage == null)
                {
                    try
                    {
                        if (!Registry.CurrentUser.GetSubKeyNames().Contains(userKeybarSettingsPath))
                        {
                            userKeyBarSettingsStorage = Registry.CurrentUser.CreateSubKey(userKeybarSettingsPath);
                        }
                        else
                        {
                            // Both branches yield a writable key, which SaveLastKeyBarToStorage
                            // needs for SetValue.
                            userKeyBarSettingsStorage = Registry.CurrentUser.OpenSubKey(userKeybarSettingsPath, true);
                        }
                    }
                    catch (Exception e)
                    {
                        this.trace.WriteLine(TraceEventType.Warning, "Unable to read UserKeyBar settings from Registry! Reason : {0}", e.Data.ToString());
                    }
                }
                return userKeyBarSettingsStorage;
            }
        }

        private void SaveLastKeyBarToStorage()
        {
            // Without a registry key, the remembered bar lives only in memory for this command
            // instance.
            if (UserStatKeyBarSettingsStorage == null)
            {
                return;
            }

            // An empty string marks that no bar is remembered. For repository "R" and bar "B", the
            // stored value is "R;B".
            string regkeyVal = LastRequestedKeyBar.HasValue
                ? string.Format("{0};{1}", LastRequestedKeyBar.Value.Key, LastRequestedKeyBar.Value.Value)
                : string.Empty;

            UserStatKeyBarSettingsStorage.SetValue(lastRequestedKeybarRegKey, regkeyVal);
        }

        private bool PrepareExecuteCommand(object context, params object[] parameters)
        {
            CommandExecutionMode commandExecutionMode;
            if (TryParseCommandExecutionMode(context, out commandExecutionMode))
            {
                // Reset clears the remembered bar and ends the call without opening anything.
                if (commandExecutionMode == CommandExecutionMode.ResetLastOpenedUserkeyBar)
                {
                    LastRequestedKeyBar = null;
                    SaveLastKeyBarToStorage();
                    return false;
                }

                if (commandExecutionMode == CommandExecutionMode.OpenLastRequestedKeyBar)
                {
                    // A missing value, or an empty one as written by reset, means there is nothing
                    // to reopen, so the call ends quietly.
                    var rkeyExists = UserStatKeyBarSettingsStorage.GetValueNames().Contains(lastRequestedKeybarRegKey);
                    if (!rkeyExists)
                    {
                        return false;
                    }
                    var lastRequestedUserkeybarValue =
                        UserStatKeyBarSettingsStorage.GetValue(lastRequestedKeybarRegKey, string.Empty).ToString();

                    if (string.IsNullOrEmpty(lastRequestedUserkeybarValue))
                    {
                        return false;
                    }

                    // Only the first two parts are used, so "R;B;x" reopens bar B from R. Fewer
                    // than two parts is traced as a bad format.
                    var splitValues = lastRequestedUserkeybarValue.Split(';');
                    if (splitValues.Length < 2)
                    {
                        this.trace.WriteLine(TraceEventType.Warning,
                            "Wrong format for last opened keybar detected. Value [{0}]", lastRequestedUserkeybarValue);
                        return false;
                    }
                    // Writes into the caller's parameter array, which OnExecute then reads as if
                    // the stored pair had been passed in.
                    parameters[0] = splitValues[0];
                    parameters[1] = splitValues[1];
                }
            }
            return true;
        }

        private bool TryParseCommandExecutionMode(object context, out CommandExecutionMode commandExecutionMode)
        {
            commandExecutionMode = CommandExecutionMode.Default;

            // A null or empty context means Default. Any other text must exactly match an enum
            // member name, because Enum.Parse is called case-sensitively; otherwise it throws
            // ArgumentException.
            if (context == null || string.IsNullOrEmpty(context.ToString()))
            {
                return false;
            }

            commandExecutionMode = (CommandExecutionMode) Enum.Parse(typeof(CommandExecutionMode),
                context.ToString());

            return true;
        }

        private KeyValuePair<string, string>? LastRequestedKeyBar
        {
            get { return lastRequestedKeybar; }
            set
            {
                lastRequestedKeybar = value;
                SaveLastKeyBarToStorage();
            }
        }

        internal CommandStates GetOpenUserkeyBarCommandState(string userkeyBarRepository, string barID)
        {
            try
            {
                // Any exception while resolving the component yields Disabled instead of
                // propagating.
                return (owner.ComponentFramework.GetComponent(userkeyBarRepository) != null)
                    ? CommandStates.Enabled
                    : CommandStates.Disabled;
            }
            catch
            {                
                return CommandStates.Disabled;
            }
        }
        #region Implementation of ICheckableCommand

        public void Check(object context, object[] parameters)
        {
            var barRepository = (string)parameters[0];
            var targetBar = (string) parameters[1];

            // Rejects a configuration with an empty repository name or bar ID, then one whose
            // repository component cannot be resolved. The parameters need at least two string
            // entries, or the indexing and casts throw first.
            if (string.IsNullOrEmpty(barRepository) || string.IsNullOrEmpty(targetBar))
            {
                throw new InvalidConfigFileException(string.Format(
                    "Invalid argument(s) at command {0} detected. {1} must be a valid component, and {2} must be a valid barID.",
                    OriginalName, barRepository, targetBar));
            }

             if (owner.ComponentFramework.GetComponent((string)parameters[0]) == null)
             {
                 throw new InvalidConfigFileException(string.Format(
                     "Invalid argument at command {0} detected. {1} could not be loaded!", OriginalName, barRepository));
             }
        }

        #endregion
    }
}
