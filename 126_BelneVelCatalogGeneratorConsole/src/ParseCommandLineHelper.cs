/*
 * Builds a CatalogGeneratorConfiguration from command-line arguments. It starts from application
 * settings for the catalog type, KRC type and MADA root path, then lets CommandLineArgumentParser
 * override properties from the arguments. Unless a Profile parameter was given, it then validates
 * the arguments: exactly one command option is required, every used parameter and option must be
 * allowed for that command, and required parameters must be present. Each failure is logged before
 * CommandLineArgumentException is thrown, and flag options are copied onto the configuration only
 * after validation succeeds.
 */
namespace BelneVel.CatalogGeneratorConsole
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Configuration;
    using Implementation;
    using CoreUtil.CommandLineArguments;
    using BelneVel.MadaConfiguration.CatalogGeneration;
    using Common.Configuration;

    public class ParseCommandLineHelper
    {
        public static CatalogGeneratorConfiguration ParseCommandLine(string[] args, IApplicationEnvironment applicationEnvironment)
        {
            CommandLineArgumentParser clap = new CommandLineArgumentParser(true);

            CatalogGeneratorConfiguration configuration = new CatalogGeneratorConfiguration()
            {
                CatalogType = Properties.Settings.Default.DefaultCatalogType,
                KrcType = Properties.Settings.Default.DefaultKrcType,
                MadaRootPath = Properties.Settings.Default.MadaRootPath,
            };

            clap.OverridePropertiesByCommandLineArgs(configuration, configuration.GetType(), args);
            // The Profile name is matched without regard to case. When it is present, all
            // validation is skipped, and so is the flag copying in CheckCommandLineArgs.
            string profile = clap.UsedParameters.FirstOrDefault(p => p.Equals("Profile", StringComparison.InvariantCultureIgnoreCase));
            if (profile == null)
            {
                CheckCommandLineArgs(configuration, clap);
            }

            return configuration;
        }

        /// <summary>
        /// Checks if only one command was given and assigns the right command to the configuration.
        /// </summary>
        /// <param name="configuration">Catalog generator configuration object to assign the ActionType to.</param>
        /// <param name="clap">Command parser object</param>
        /// <returns>True if command parameters are valid; else otherwise.</returns>
        private static bool CheckCommandCount(CatalogGeneratorConfiguration configuration, CommandLineArgumentParser clap)
        {
            // Counts each command whose name appears as an option. ActionType ends up as the value
            // of the last match, so two commands give c = 2 and a failure.
            int c = 0;
            foreach (CommandLineFunctions clf in
                configuration.CommandLineDictionary.Keys.Where(
                    clf => clap.HasOption(clf.ToString())))
            {
                c++;
                configuration.ActionType = configuration.CommandLineDictionary[clf];
            }
            // Both zero commands and more than one command fail here.
            if (c != 1)
            {
                LogHelper.WriteError("Multiple or none command line commands are not allowed", 1);
                return false;
            }
            return true;
        }

        private static void CheckCommandLineArgs(CatalogGeneratorConfiguration configuration, CommandLineArgumentParser clap)
        {
            // This check must run first: it sets ActionType, and CheckParameters relies on that
            // value being a dictionary entry for its First call and for its lookups.
            if (!CheckCommandCount(configuration, clap))
            {
                throw new CommandLineArgumentException();
            }
            if (!CheckParameters(configuration, clap))
            {
                throw new CommandLineArgumentException();
            }

            configuration.AllowUnknownKinematics = clap.HasOption("au");
            configuration.SuppressBackupOfExistingCatalog = clap.HasOption("sb");
            configuration.OverrideExisting = clap.HasOption("o");
            configuration.WaitForKeyAtTheBeginning = clap.HasOption("wb");
            configuration.WaitForKeyOnEachError = clap.HasOption("we");
            configuration.WaitForKeyOnErrorsAfterRun = clap.HasOption("wa");
            configuration.WaitForKeyAfterRun = clap.HasOption("w");
            configuration.Pinned = clap.HasOption("pinned");
            configuration.Convert2Zip = clap.HasOption("convert2Zip");
        }

        private static bool CheckParameters(CatalogGeneratorConfiguration configuration, CommandLineArgumentParser clap)
        {
            bool retVal = true;
            // c.Key is the command option that selected this ActionType. The options loop exempts
            // it, since the command's own switch is always present.
            KeyValuePair<CommandLineFunctions, ActionType> c = configuration.CommandLineDictionary.First(c2 => c2.Value == configuration.ActionType);

            foreach (string usedParameter in clap.UsedParameters)
            {
                // Allowed-list entries use prefixes: "@" marks an optional parameter, "-" or "/"
                // marks an option, and no prefix marks a required parameter. Both "@Vendor" and
                // "Vendor" therefore allow the parameter Vendor, and the comparison is
                // case-sensitive.
                if (!configuration.CommandParameterDictionary[configuration.ActionType].Any(p => p.TrimStart('@') == usedParameter))
                {
                    LogHelper.WriteError("Parameter {0} is not allowed in this scope", 1, usedParameter);
                    retVal = false;
                }
            }

            foreach (string usedOption in clap.UsedOptions)
            {
                // Only entries starting with "-" count here. Leading "-" and "/" are stripped, so
                // the entry "-o" allows the option "o".
                if (usedOption != c.Key.ToString() && !configuration.CommandParameterDictionary[configuration.ActionType].Any(p => p.StartsWith("-") && p.TrimStart('-', '/') == usedOption))
                {
                    LogHelper.WriteError("Option {0} is not allowed in this scope", 1, usedOption);
                    retVal = false;
                }
            }

            // Unprefixed entries are required parameters. Each one without a value is logged, and
            // all errors are collected rather than stopping at the first.
            foreach (string necessaryParameter in configuration.CommandParameterDictionary[configuration.ActionType].Where(p => !p.StartsWith("@") && !p.StartsWith("-") && !p.StartsWith("/") && !clap.HasNamedParameterValue(p)))
            {
                LogHelper.WriteError("Parameter {0} is necessary in this scope", 1, necessaryParameter);
                retVal = false;
            }

            return retVal;
        }
    }
}
