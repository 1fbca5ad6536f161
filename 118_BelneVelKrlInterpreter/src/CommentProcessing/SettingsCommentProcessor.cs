/*
 * Handles "@SET [Name.]Setting = Value" comments by applying the setting to the interpreter, if it
 * implements ICommentConfigurable, and to every registered processor that does. The target is
 * picked by Name, which defaults to "Interpreter" when the name part is left out. This processor
 * is not configurable itself, so an @SET comment cannot switch it off.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace BelneVel.KrlInterpreter.CommentProcessing
{
    /// <summary>
    /// Provides a comment processor to evaluate settings related commands.
    /// </summary>
    public class SettingsCommentProcessor : ICommentProcessor
    {
        private class CommentSetting
        {
            public string Name { get; set; }
            public string Setting { get; set; }
            public string Value { get; set; }
        }

        internal static readonly Regex SettingsRegex = new Regex(@"@SET\s+((?<Name>\w+)\s*\.)?\s*(?<Setting>\w+)\s*=\s*(?<Value>[^ ].*)",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        public SettingsCommentProcessor()
        {
            IsEnabled = true;
        }

        /// <inheritdoc/>
        public bool Process(string comment, ICommentProcessorContext context)
        {
            var settingMatch = SettingsRegex.Match(comment);
            if (!settingMatch.Success)
            {
                return false;
            }

            var settingsHolderGroup = settingMatch.Groups["Name"];
            var settings = new CommentSetting
            {
                Name = settingsHolderGroup.Success ? settingsHolderGroup.Value : "Interpreter",
                Setting = settingMatch.Groups["Setting"].Value,
                Value = settingMatch.Groups["Value"].Value
            };

            return ApplySetting(context, settings);
        }

        private bool ApplySetting(ICommentProcessorContext context, CommentSetting setting)
        {
            bool ApplyToConfigurable(ICommentConfigurable commentConfigurable)
            {
                // Names compare case-insensitively, so "logging" reaches a processor named
                // "Logging".
                if (!string.Equals(commentConfigurable.Name, setting.Name, System.StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                var commentType = commentConfigurable.GetSettingType(setting.Setting);
                // When the setting type is known, the value is first tried as a KRL expression. If
                // that evaluates, SetEvaluatedValue decides the result, even when it rejects the
                // value. Only an unknown type or a failed evaluation falls back to the raw text.
                if (commentType != null && context.TryEvaluate(setting.Value, out var value))
                {
                    return commentConfigurable.SetEvaluatedValue(setting.Setting, value);
                }

                return commentConfigurable.SetRawValue(setting.Setting, setting.Value);
            }

            var success = false;
            if (context.Interpreter is ICommentConfigurable configurableInterpreter)
            {
                success = ApplyToConfigurable(configurableInterpreter);
            }

            foreach (var configurable in context.Interpreter.CommentProcessors.CommentProcessors.OfType<ICommentConfigurable>())
            {
                // The non-short-circuit |= offers the setting to every configurable, so all
                // holders sharing the name receive it. The result is true if any of them accepted
                // it.
                success |= ApplyToConfigurable(configurable);
            }

            return success;
        }

        public bool IsEnabled { get; set; }
    }
}
