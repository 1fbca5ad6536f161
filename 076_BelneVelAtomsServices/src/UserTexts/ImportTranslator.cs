/*
 * Maps exported keys back to their internal form: ANAEn to ANAINn, ANAAn to ANAn, BINEn to BININn
 * and BINAn to BINn. Here n is a positive number with no leading zero. Any other key passes
 * through unchanged.
 */
using System.Text.RegularExpressions;

namespace BelneVel.AtomsServices.UserTexts
{
    internal static class ImportTranslator
    {
        private static readonly Regex vkrcAnIn = new Regex("^ANAE[1-9]\\d*$");
        private static readonly Regex vkrcAnOut = new Regex("^ANAA[1-9]\\d*$");
        private static readonly Regex vkrcBinIn = new Regex("^BINE[1-9]\\d*$");
        private static readonly Regex vkrcBinOut = new Regex("^BINA[1-9]\\d*$");

        internal static string TranslateKey(string key)
        {
            if (vkrcAnIn.IsMatch(key))
            {
                // Every matched prefix is four characters, so Substring(4) keeps the number. For
                // example, "ANAE3" gives "ANAIN3".
                return $"ANAIN{key.Substring(4)}";
            }

            if (vkrcAnOut.IsMatch(key))
            {
                return $"ANA{key.Substring(4)}";
            }

            if (vkrcBinIn.IsMatch(key))
            {
                return $"BININ{key.Substring(4)}";
            }

            if (vkrcBinOut.IsMatch(key))
            {
                return $"BIN{key.Substring(4)}";
            }

            return key;
        }
    }
}
