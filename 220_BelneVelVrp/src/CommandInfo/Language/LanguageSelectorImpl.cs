/*
 * Language selector service that offers the change-language command and applies the chosen culture
 * through CultureSwitch.CurrentCulture, which is also what the command's state is compared
 * against.
 */
using System.Collections;
using System.Globalization;
using Syritia.Components;
using Syritia.Components.Design;
using BelneVel.Common.ResourceAccess;
using BelneVel.Vrp.CommandInfo.Language.Commands;
using BelneVel.Vrp.Interfaces;

namespace BelneVel.Vrp.CommandInfo.Language
{
    [SyritiaComponentService(typeof(ILanguageSelector))]
    public class LanguageSelectorImpl : SyritiaComponent, ILanguageSelector
    {
        public void ChangeLanguage(CultureInfo culture)
        {
            CultureSwitch.CurrentCulture = culture;
        }

        public override IEnumerable Commands
        {
            get
            {
                // A new command instance bound to this selector is built on every read.
                return new Command[]
                {
                    new ChangeLanguageCommand(this),
                };
            }
        }

        internal CommandStates GetLanguageSelectorCommandState(CultureInfo culture )
        {
            // Visible plus Enabled only when the requested culture equals the current one; e.g.
            // with de-DE current, asking for en-US yields Visible alone.
            if (CultureSwitch.CurrentCulture.Equals(culture))
                return CommandStates.Visible | CommandStates.Enabled;

            return CommandStates.Visible;
        }
    }
}
