/*
 * Turns the first "%{...}" group on a fold line into FoldAttribute flags. Each letter is
 * upper-cased and H, E, P and S set Hidden, Expert, Parentfold and Subfold. Other letters are
 * ignored, and repeats change nothing.
 */
using System.Text.RegularExpressions;

namespace BelneVel.Editors.Krl.Folding
{
    public class FoldAttributes
    {
        private static readonly Regex FoldAttributeRegex = new Regex(@"%{(?<Attributes>\w*)}", RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

        public static FoldAttribute Parse(string foldLine)
        {
            var foldAttributeMatch = FoldAttributeRegex.Match(foldLine);
            // A line with no "%{...}" group, or an empty "%{}", yields None.
            if (!foldAttributeMatch.Success)
            {
                return FoldAttribute.None;
            }

            var newFoldAttribute = FoldAttribute.None;
            var foldAttributes = foldAttributeMatch.Groups["Attributes"].Value;
            // For "%{pe}" the loop sets Parentfold and then Expert, and returns both combined.
            for (var i = 0; i < foldAttributes.Length; i++)
            {
                var character = char.ToUpper(foldAttributes[i]);

                if (character == 'H')
                {
                    newFoldAttribute |= FoldAttribute.Hidden;
                }

                if (character == 'E')
                {
                    newFoldAttribute |= FoldAttribute.Expert;
                }

                if (character == 'P')
                {
                    newFoldAttribute |= FoldAttribute.Parentfold;
                }

                if (character == 'S')
                {
                    newFoldAttribute |= FoldAttribute.Subfold;
                }
            }

            return newFoldAttribute;
        }
    }
}
