/*
 * Parameter validators for robot-team forms. Each returns null when the content is acceptable and
 * otherwise an error message prefixed with the form kind, which is derived from the context's
 * IlfProvider value.
 */
using System.Linq;
using Landalia.TechnologyCore.Properties;

namespace Landalia.TechnologyCore.InlineForms
{
    public static class RoboTeamValidations
    {
        public static string AtLeastTwoRobotsSelected(string content, IParameterValidationContext context)
        {
            var prefix = GetProviderPrefix(context);

            if (string.IsNullOrWhiteSpace(content))
            {
                var mustNotBeEmptyReason = string.Format(Resources.StringMustNotBeEmpty, " CoopRobots");
                return prefix + mustNotBeEmptyReason;
            }

            // Passes only when the content contains an underscore: "A_B" passes, while "A" gets
            // the at-least-two message.
            return content.Contains("_") ? null : prefix + Resources.AtLeastTwoRobotsMustBeSelected;
        }

        public static string NotEmptyString(string content, IParameterValidationContext context)
        {
            var prefix = GetProviderPrefix(context);

            if (string.IsNullOrWhiteSpace(content))
            {
                // Formats the shared resource with an empty argument, whereas the check above
                // supplies " CoopRobots".
                var mustNotBeEmptyReason = string.Format(Resources.StringMustNotBeEmpty, string.Empty);
                return prefix + mustNotBeEmptyReason;
            }

            return null;
        }

        private static string GetProviderPrefix(IParameterValidationContext context)
        {
            // A missing IlfProvider yields null and therefore an empty prefix.
            var ilfProvider = context
                .GetParameterValue<string>("IlfProvider", p => null)
                ?.ToLowerInvariant();

            var prefix = string.Empty;

            // Substrings are tested in order and the first match wins. Any provider containing
            // "remote" gets "RemoteStart: ", and unmatched providers get "RoboTeam: ". Example:
            // "MyGeoLinkProvider" lowercases to a string containing "geolink" and gets "GeoLink:
            // ".
            if (ilfProvider != null)
            {
                if (ilfProvider.Contains("progsync"))
                {
                    prefix = "ProgSync: ";
                }
                else if (ilfProvider.Contains("geolink"))
                {
                    prefix = "GeoLink: ";
                }
                else if (ilfProvider.Contains("enterspace"))
                {
                    prefix = "EnterSpace: ";
                }
                else if (ilfProvider.Contains("exitspace"))
                {
                    prefix = "ExitSpace: ";
                }
                else if (ilfProvider.Contains("remote"))
                {
                    prefix = "RemoteStart: ";
                }
                else
                {
                    prefix = "RoboTeam: ";
                }
            }

            return prefix;
        }
    }
}
