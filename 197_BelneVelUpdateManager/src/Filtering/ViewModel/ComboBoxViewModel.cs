/*
 * Holds a list of option strings and the one currently chosen, which GetUserInput returns as the
 * user's input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.Filtering.ViewModel
{
    public class ComboBoxViewModel : UserInputViewModel
    {
        public ComboBoxViewModel([NotNull] IEnumerable<string> possibleOptions)
        {
            if (possibleOptions == null) throw new ArgumentNullException(nameof(possibleOptions));
            PossibleOptions = possibleOptions;
            // Starts on the first option. An empty list leaves an empty string rather than null.
            ChosenOption = PossibleOptions.FirstOrDefault() ?? string.Empty;
        }

        public string ChosenOption { get; set; }
        public IEnumerable<string> PossibleOptions { get; }

        public override string GetUserInput() => ChosenOption;
    }
}
