/*
 * Turns the controller's CDSet name array into display names for a selection list.
 * GetCDSetDisplayNames first yields an empty entry for CDSet index 0. It then reads the whole
 * "CDSet_NAME[,]" variable as one string through the VariableProvider and pulls out each quoted
 * item with a small character scanner. Each item is formatted as "CDSet[n]" or "CDSet[n]:name".
 * Both methods are iterators, so the variable is read only when enumeration begins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.Krl
{
    public class CollisionDetectHelper
    {
        private VariableProvider variableProvider;

        /// <summary>
        /// The provider is required because every name lookup goes through it, so a null argument
        /// throws ArgumentNullException right away.
        /// </summary>
        public CollisionDetectHelper(VariableProvider variableProvider)
        {
            if (variableProvider == null)
            {
                throw new ArgumentNullException("variableProvider");
            }

            this.variableProvider = variableProvider;
        }

        /// <summary>
        /// Returns a list of screen names of CDSets. The first entry is an
        /// empty string and represents CDSet[0].
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetCDSetDisplayNames()
        {
            // index 0 is CDSet: None, index=i+1
            yield return string.Empty;

            // ToList runs the whole scan before any formatting. List position i becomes CDSet
            // index i + 1, because index 0 is the empty entry yielded above.
            var names = GetNamesFromKrl().ToList();

            for (int i = 0; i < names.Count; i++)
            {
                string displayName = GetDisplayNameFormName(names[i], i + 1);
                yield return displayName;
            }
        }

        /// <summary>
        /// The name is trimmed first, so a blank item gets no colon suffix. For example, " HIGH "
        /// at index 1 gives "CDSet[1]:HIGH", and "" at index 2 gives "CDSet[2]".
        /// </summary>
        private string GetDisplayNameFormName(string name, int index)
        {
            name = name.Trim();
            if ((string.IsNullOrEmpty(name)))
            {
                return GetPrefix() + "[" + index + "]";
            }
            return GetPrefix() + "[" + index + "]" + ":" + name;
        }

        private IEnumerable<string> GetNamesFromKrl()
        {
            // CDSET_NAME[] = ["HIGH", "MID", "LOW", "None", "", ...]
            string cdSetNamesKrlData = variableProvider.GetVariable<string>(GetPrefix() + "_NAME[,]");

            StringBuilder stringBuilderName = null;

            // CDSET_NAME[] is a string[]. Items in the arry have an empty string as default value.

            bool conctructNameFlag = false;
            // Every double quote toggles the state: an opening quote starts a new builder and a
            // closing quote yields its text. Characters outside quotes, such as brackets, commas
            // and spaces, are skipped. For example, ["HIGH", ""] yields "HIGH" and then "". Text
            // after a final unmatched quote is never yielded.
            foreach (char c in cdSetNamesKrlData)
            {
                if (c == '"')
                {
                    if (conctructNameFlag)
                    {
                        yield return stringBuilderName.ToString();
                        conctructNameFlag = false;
                    }
                    else
                    {
                        stringBuilderName = new StringBuilder();
                        conctructNameFlag = true;
                    }
                }
                else
                {
                    if (conctructNameFlag)
                    {
                        stringBuilderName.Append(c);
                    }
                }
            }
        }

        /// <summary>
        /// The same prefix builds both the variable name read from the controller and every display
        /// name.
        /// </summary>
        private string GetPrefix()
        {
            return @"CDSet";
        }
    }
}
