/*
 * Command "LanguageSelector.ChangeLanguage" that takes an IETF language tag as its first
 * parameter. Both the state query and the execution turn that tag into a CultureInfo and pass it
 * to the owning LanguageSelectorImpl, which holds the actual logic.
 */
using System.Globalization;
using System.Windows.Threading;
using Syritia.Components;
using BelneVel.Vrp.Interfaces;

namespace BelneVel.Vrp.CommandInfo.Language.Commands
{
    public class ChangeLanguageCommand : Command
    {
        private readonly LanguageSelectorImpl owner;

        internal ChangeLanguageCommand(LanguageSelectorImpl owner)
        {
            this.owner = owner;

            this.OriginalName = "LanguageSelector.ChangeLanguage";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // parameters[0] must be a string tag; an empty parameter array or an unrecognized tag
            // throws here.
            var culture = CultureInfo.GetCultureInfoByIetfLanguageTag((string)parameters[0]);
            return owner.GetLanguageSelectorCommandState(culture);
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            var culture = CultureInfo.GetCultureInfoByIetfLanguageTag((string)parameters[0]);
            owner.ChangeLanguage(culture);
        }
    }
}
