/*
 * Validation checks for the external tool options. One checks that a configured command points to
 * an existing file. The other checks that a tool name is non-empty and not already taken.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using BelneVel.Diff.MergeTools.ViewModels;

namespace BelneVel.Diff.MergeTools.OptionPages
{
    public static class ExternalToolValidation
    {
        public static bool Command(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            // Environment variables such as %TEMP% are expanded before the existence check.
            if (!File.Exists(Environment.ExpandEnvironmentVariables(value)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Names are compared case-insensitively, and only against tools of the type the shared
        /// view model currently shows. So a compare tool and a merge tool may have the same name.
        /// </summary>
        public static bool Name(string value, IList<ExternalToolConfigurationAdapter> externalTools)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            // Ist der Name bereits vorhanden?
            if (externalTools.Where(x => x.ExternalToolType == ExternalToolsOptionViewModel.Instance.ExternalToolType).Any(tool => tool.DisplayName.Equals(value, StringComparison.InvariantCultureIgnoreCase)))
            {
                return false;
            }

            return true;
        }
    }
}
