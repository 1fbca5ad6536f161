using System.Windows.Controls;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Technology
{
    /// <summary>
    /// The short forms of opening an inline form: a new form (no parameters, no open reason, not changing or converting a fold).
    /// </summary>
    public static class TechnologyHandlerExtensions
    {
        /// <summary>
        /// Shows a new form of the provider's command and variant.
        /// </summary>
        public static Control DisplayInlineForm(this ITechnologyHandler technologyHandler, string providerName, string command, string variant)
        {
            return technologyHandler.DisplayInlineForm(providerName, command, variant, null, null, false, false, null);
        }

        /// <summary>
        /// The display call under the parameter names another version of the handler uses (the ILF technology manager,
        /// 135): the form for a motion command in the place of a changed fold, an inline command of the editor in the
        /// place of a converted one, and the parameters handed on to the provider.
        /// </summary>
        public static Control DisplayInlineForm(this ITechnologyHandler technologyHandler, string providerName, string command, string variant,
            InlineFormParameters parameters, InlineFormOpenReasons openReason, bool isInMotionCmd, bool isInlineCmdInEditor, object[] transferParameters)
        {
            return technologyHandler.DisplayInlineForm(providerName, command, variant, parameters, openReason, isInMotionCmd, isInlineCmdInEditor, transferParameters);
        }

        /// <summary>
        /// Gets whether a new form of the provider's command and variant can be shown (not as a converter).
        /// </summary>
        public static bool CanOpenInlineForm(this ITechnologyHandler technologyHandler, string providerName, string command, string variant)
        {
            return technologyHandler.CanOpenInlineForm(providerName, command, variant, false);
        }
    }
}
