/*
 * Rewrites I/O keys for export: ANAINn becomes ANAEn, ANAn becomes ANAAn, BININn becomes BINEn and
 * BINn becomes BINAn. Here n is a positive number with no leading zero. Any other key is returned
 * unchanged, and ImportTranslator maps these patterns back.
 */
using System.Text.RegularExpressions;

namespace BelneVel.AtomsServices.UserTexts
{
    internal static class EportTranslator
    {
        private static readonly Regex vkrcAnIn = new Regex("^ANAIN[1-9]\\d*$");
        private static readonly Regex vkrcAnOut = new Regex("^ANA[1-9]\\d*$");
        private static readonly Regex vkrcBinIn = new Regex("^BININ[1-9]\\d*$");
        private static readonly Regex vkrcBinOut = new Regex("^BIN[1-9]\\d*$");

        internal static string TranslateKey(string key)
        {
            if (vkrcAnIn.IsMatch(key))
            {
                // Substring(5) keeps only the number, so "ANAIN12" gives "ANAE12".
                return $"ANAE{key.Substring(5)}";
            }

            if (vkrcAnOut.IsMatch(key))
            {
                return $"ANAA{key.Substring(3)}";
            }

            if (vkrcBinIn.IsMatch(key))
            {
                return $"BINE{key.Substring(5)}";
            }

            if (vkrcBinOut.IsMatch(key))
            {
                return $"BINA{key.Substring(3)}";
            }

            return key;
        }
    }
}
