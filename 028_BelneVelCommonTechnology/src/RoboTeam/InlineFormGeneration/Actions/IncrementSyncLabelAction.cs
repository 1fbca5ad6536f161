/*
 * Advances the sync label to the next number in its series and stores it as the sync mark of the
 * current sync setting. The starting label comes from the form parameters, the module parameters
 * or the global cache, in that order, and falls back to "AutoSync". The label is turned into a
 * pattern by replacing its last run of digits with "{index}". That number is parsed out,
 * incremented and put back into the pattern. A label with no digit comes back unchanged.
 */
using System;
using System.Globalization;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.RoboTeam.Interfaces;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Actions
{
    public class IncrementSyncLabelAction : IIlfModifyAction
    {
        /// <summary>
        /// Placeholder that marks where the number sits inside a name pattern.
        /// </summary>
        const string IndexIdentifier = "{index}";
        readonly InlineFormParameters inlineFormParameters;
        readonly MovementBase moveBase;
        readonly ISyncSettingManager syncSettingManager;

        public IncrementSyncLabelAction(ISyncSettingManager syncSettingManager, InlineFormParameters inlineFormParameters,
            MovementBase moveBase)
        {
            this.syncSettingManager = syncSettingManager;
            this.inlineFormParameters = inlineFormParameters;
            this.moveBase = moveBase;
        }

        public void Execute()
        {
            // The module parameters and global cache are where OnCloseAction saves the last used
            // "SyncLabel", so the series continues from the previous form.
            var initialActuationPoint = GetInitialValue("SyncLabel", inlineFormParameters,
                moveBase.ModuleParameters, moveBase.GlobalCache, "AutoSync");

            syncSettingManager.ActualSyncSetting.SyncMark = GetNextDisplayName(initialActuationPoint);
        }

        /// <summary>
        /// Returns the number in name at the pattern's "{index}" position, or -1 if the pattern has
        /// no placeholder or the rest is not an integer. Example: name "Sync12A" with pattern
        /// "Sync{index}A" gives prefix "Sync", suffix "A", middle "12", result 12.
        /// </summary>
        protected internal virtual int GetIndexFromName(string name, string namePattern)
        {
            var pos = namePattern.IndexOf(IndexIdentifier, StringComparison.InvariantCultureIgnoreCase);

            if (pos < 0)
            {
                return -1;
            }

            var patternBegin = namePattern.Substring(0, pos);
            // The suffix is taken after the last placeholder. With one placeholder this is simply
            // the text after it.
            var patternEnd = namePattern.Substring(namePattern.LastIndexOf(IndexIdentifier, StringComparison.InvariantCultureIgnoreCase) + IndexIdentifier.Length);
            var actuationPoint = name;

            // Prefix and suffix are matched case-insensitively and only stripped when present.
            // Otherwise the remaining text usually fails to parse, and the result is -1.
            if (actuationPoint.StartsWith(patternBegin, StringComparison.InvariantCultureIgnoreCase))
            {
                actuationPoint = actuationPoint.Substring(patternBegin.Length);
            }
            if (actuationPoint.EndsWith(patternEnd, StringComparison.InvariantCultureIgnoreCase))
            {
                actuationPoint = actuationPoint.Substring(0, actuationPoint.Length - patternEnd.Length);
            }

            int actuationIndex;
            // Parsing uses the invariant culture, and NumberStyles.Integer allows surrounding
            // whitespace and a leading sign.
            if (!int.TryParse(actuationPoint, NumberStyles.Integer, CultureInfo.InvariantCulture, out actuationIndex))
            {
                actuationIndex = -1;
            }

            return actuationIndex;
        }

        /// <summary>
        /// Lookup order: the form parameters (skipped if null), then the module parameters, then
        /// the global cache, then defaultValue.
        /// </summary>
        static T GetInitialValue<T>(string parameterIdentifier, InlineFormParameters parameters,
            ModuleParameters moduleParameters,
            GlobalCache globalCache, T defaultValue)
        {
            if (parameters != null && parameters.ContainsKey(parameterIdentifier))
            {
                return parameters[parameterIdentifier].ConvertTo<T>();
            }
            if (moduleParameters.ContainsKey(parameterIdentifier))
            {
                return moduleParameters[parameterIdentifier].ConvertTo<T>();
            }
            if (globalCache.ContainsKey(parameterIdentifier))
            {
                return globalCache.GetValue<T>(parameterIdentifier);
            }

            return defaultValue;
        }

        /// <summary>
        /// Accepts only the ASCII digits 0 to 9.
        /// </summary>
        static bool IsNumber(char c)
        {
            return c == '0' || c == '1' || c == '2' || c == '3' || c == '4' || c == '5' || c == '6' || c == '7' ||
                   c == '8' || c == '9';
        }

        /// <summary>
        /// Scans from the end and returns the position of the last digit, or -1 if there is none.
        /// </summary>
        int GetIndexOfLastNumber(string name)
        {
            for (var i = name.Length - 1; i >= 0; i--)
            {
                if (IsNumber(name[i]))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Any text after the last digit is kept as the ending, and the placeholder goes between
        /// the trimmed prefix and that ending. A name without digits is returned as it is. It
        /// therefore contains no placeholder, and GetIndexFromName returns -1.
        /// </summary>
        string GetNamePatternFromName(string name)
        {
            var indexOfNumber = GetIndexOfLastNumber(name);

            if (indexOfNumber < 0)
            {
                return name;
            }

            var ending = string.Empty;
            if (indexOfNumber < name.Length - 1)
            {
                ending = name.Substring(indexOfNumber + 1);
                name = name.Substring(0, name.Length - ending.Length);
            }

            name = name.TrimNumbersFromEnd();
            name += IndexIdentifier;
            name += ending;

            return name;
        }

        string GetNewName(string namePattern, int index)
        {
            // Every placeholder in the pattern is replaced with the invariant-culture form of the
            // number.
            return namePattern.Replace(IndexIdentifier, index.ToString(CultureInfo.InvariantCulture));
        }

        string GetNextDisplayName(string actualName)
        {
            int actualIndex;
            var namePattern = GetNamePatternFromName(actualName);

            actualIndex = GetIndexFromName(actualName, namePattern);

            // Example: the default "AutoSync" has no digit, yields -1 and is returned unchanged.
            if (actualIndex == -1)
            {
                return actualName;
            }

            actualIndex++;

            return GetNewName(namePattern, actualIndex);
        }
    }
}
