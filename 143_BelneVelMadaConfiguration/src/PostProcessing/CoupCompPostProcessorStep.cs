/*
 * Removes every line that starts with a diagonal $COUP_COMP[i,i] entry for i from 1 to 6, and
 * leaves all other lines unchanged.
 */
using System.Text.RegularExpressions;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;

namespace BelneVel.MadaConfiguration.PostProcessing
{
    public class CoupCompPostProcessorStep : IPostProcessorStep
    {
        public string Process(string input)
        {
            // Covers 1 to 6: [2,2] lines are removed, [2,3] and [7,7] are kept. Multiline lets ^
            // match at each line start. The trailing \n means a final line with no newline stays.
            for (int i = 1; i < 7; i++)
            {
                Regex expression = new Regex(
                    $@"^\$COUP_COMP\[{i},{i}\].*\n",
                    RegexOptions.Multiline);
                input = expression.Replace(input, string.Empty);
            }

            return input;
        }
    }
}
