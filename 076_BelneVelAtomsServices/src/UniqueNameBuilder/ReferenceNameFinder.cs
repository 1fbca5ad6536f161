/*
 * Builds unique, length-limited names for a machine. Each public method validates its arguments
 * and sets up a NameBuilder with a prefix list and four shortening strategies. It then passes the
 * machine name and every other machine name to CreateUniqueNamesWithPrefix. The machine's own name
 * is filtered out of the comparison set so it cannot collide with itself. Only the first result is
 * returned, and an empty result list yields an empty string instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.AtomsServices.UniqueNameBuilder
{
    public class ReferenceNameFinder
    {
        public static string GetLinkedBaseName(string machineName, IEnumerable<string> allMachines, int maxLength)
        {
            // The empty check runs before the null check. Comparing null with string.Empty is
            // false, so a null name still reaches the ArgumentNullException below.
            if (machineName == string.Empty)
            {
                throw new ArgumentException("machineName is empty.");
            }

            if (machineName == null)
            {
                throw new ArgumentNullException("machineName");
            }

            if (allMachines == null)
            {
                throw new ArgumentNullException("allMachines");
            }

            if (maxLength < 1)
            {
                throw new ArgumentException("maxLength has to be greater zero.");
            }

            // The prefix variants run from "LK_BASE " down to "LKB", in falling length.
            var nameGenerator = CreateNameGenerator(new List<string> { "LK_BASE ", "LK_BASE", "LKB ", "LKB" }, maxLength);

            // The filter uses ordinal string equality and removes every copy of machineName from
            // the list, not just one.
            var allOtherMachines = allMachines.Cast<string>().Where(name => name != machineName);
            var newName = nameGenerator.CreateUniqueNamesWithPrefix(new List<string> { machineName }, allOtherMachines.ToList());

            var result = string.Empty;
            // Only the first generated name is used.
            if (newName.Count != 0)
            {
                result = newName[0];
            }

            return result;
        }

        /// <summary>
        /// Same flow as the overload above, but the postfix is inserted into each prefix. For
        /// example, postfix "2" gives "LK_BASE 2 ", "LK_BASE 2", "LK_BASE2", "LKB 2 ", "LKB 2" and
        /// "LKB2".
        /// </summary>
        public static string GetLinkedBaseName(string linkedBasePostfix, string machineName, IEnumerable<string> allMachines, int maxLength)
        {
            if (machineName == string.Empty)
            {
                throw new ArgumentException("machineName is empty.");
            }

            if (machineName == null)
            {
                throw new ArgumentNullException("machineName");
            }

            if (allMachines == null)
            {
                throw new ArgumentNullException("allMachines");
            }

            if (maxLength < 1)
            {
                throw new ArgumentException("maxLength has to be greater zero.");
            }

            var prefixes = new List<string>
                               { 
                                "LK_BASE " + linkedBasePostfix + " ", 
                                "LK_BASE " + linkedBasePostfix, 
                                "LK_BASE" + linkedBasePostfix, 
                                "LKB " + linkedBasePostfix + " ", 
                                "LKB " + linkedBasePostfix, 
                                "LKB" + linkedBasePostfix
                               };
            var nameGenerator = CreateNameGenerator(prefixes, maxLength);

            var allOtherMachines = allMachines.Cast<string>().Where(name => name != machineName);
            var newName = nameGenerator.CreateUniqueNamesWithPrefix(new List<string> { machineName }, allOtherMachines.ToList());

            var result = string.Empty;
            if (newName.Count != 0)
            {
                result = newName[0];
            }

            return result;
        }

        /// <summary>
        /// Same flow, using reference-pin prefixes that run from "REF_PIN " down to "RP".
        /// </summary>
        public static string GetRefPinName(string machineName, IEnumerable<string> allMachines, int maxLength)
        {
            if (machineName == string.Empty)
            {
                throw new ArgumentException("machineName is empty.");
            }

            if (machineName == null)
            {
                throw new ArgumentNullException("machineName");
            }

            if (allMachines == null)
            {
                throw new ArgumentNullException("allMachines");
            }

            if (maxLength < 1)
            {
                throw new ArgumentException("maxLength has to be greater zero.");
            }

            var nameGenerator = CreateNameGenerator(new List<string> { "REF_PIN ", "REF_PIN", "REF_P ", "REF_P", "RP ", "RP" }, maxLength);

            var allOtherMachines = allMachines.Cast<string>().Where(name => name != machineName);
            var newName = nameGenerator.CreateUniqueNamesWithPrefix(new List<string> { machineName }, allOtherMachines.ToList());

            var result = string.Empty;
            if (newName.Count != 0)
            {
                result = newName[0];
            }

            return result;
        }

        /// <summary>
        /// The frame name supplies the prefixes. It is checked for null first but may be empty.
        /// </summary>
        public static string GetReferenceName(string frameName, string machineName, IEnumerable<string> allMachines, int maxLength)
        {
            if (frameName == null)
            {
                throw new ArgumentNullException("frameName");
            }

            if (machineName == string.Empty)
            {
                throw new ArgumentException("machineName is empty.");
            }

            if (machineName == null)
            {
                throw new ArgumentNullException("machineName");
            }

            if (allMachines == null)
            {
                throw new ArgumentNullException("allMachines");
            }

            if (maxLength < 1)
            {
                throw new ArgumentException("maxLength has to be greater zero.");
            }

            // ToList forces the lazy prefix iterator here, after frameName has passed its null
            // check.
            var nameGenerator = CreateNameGenerator(CreatePrefixesFromName(frameName).ToList(), maxLength);

            var allOtherMachines = allMachines.Cast<string>().Where(name => name != machineName);
            var newName = nameGenerator.CreateUniqueNamesWithPrefix(new List<string> { machineName }, allOtherMachines.ToList());

            var result = string.Empty;
            if (newName.Count != 0)
            {
                result = newName[0];
            }

            return result;
        }

        /// <summary>
        /// Yields three variants of the name after trailing whitespace is trimmed: with one
        /// trailing space, bare, and with spaces and underscores removed. For example, "Frame A_1 "
        /// gives "Frame A_1 ", "Frame A_1" and "FrameA1".
        /// </summary>
        private static IEnumerable<string> CreatePrefixesFromName(string name)
        {
            if (name.EndsWith(" "))
            {
                name = name.TrimEnd();
            }

            yield return name + " ";
            yield return name;
            yield return name.Replace(" ", string.Empty).Replace("_", string.Empty);
        }

        private static NameBuilder CreateNameGenerator(List<string> prefixes, int maxLength)
        {
            // The strategies are handed to NameBuilder in this order. RemoveSpacesStrategy treats
            // underscore, space and hyphen as removable characters.
            var nameFinderStrategies = new List<INameFinderStrategy> { new SelectShortestStrategy(), new RemoveSpacesStrategy { Spaces = "_ -" }, new CutStartStrategy(), new CutEndStrategy() };

            // OverallOutputLength carries maxLength. The strategies' own MaxLength and MinLength
            // are not set here.
            var nameGenerator = new NameBuilder
            {
                OverallOutputLength = maxLength,
                Prefixes = prefixes,
                NameShortageStrategies = nameFinderStrategies
            };

            return nameGenerator;
        }
    }
}
