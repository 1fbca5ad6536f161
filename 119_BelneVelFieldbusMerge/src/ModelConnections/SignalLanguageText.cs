/*
 * Holds a signal's texts in several languages plus a fallback text, for display and for equality
 * checks during a merge; the fallback decides equality only when neither instance has a language
 * list.
 */
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;

namespace BelneVel.FieldbusMerge.ModelConnections
{
    public class SignalLanguageText
    {
        private readonly string defaultText;
        private readonly IDomainObjectList<ILanguageText> langTexts;

        private static readonly string DescriptionsText = "Descriptions#";
        private static readonly int DescriptionsLength = DescriptionsText.Length;

        public SignalLanguageText(IDomainObjectList<ILanguageText> langTexts, string defaultText)
        {
            this.langTexts = langTexts;
            this.defaultText = defaultText;
        }

        public static bool IsEqual(SignalLanguageText sourceItems, SignalLanguageText targetItems)
        {
            if (targetItems == null && sourceItems == null)
            {
                return true;
            }

            if (targetItems == null || sourceItems == null)
            {
                return false;
            }

            return sourceItems.IsEqual(targetItems);
        }

        /// <summary>
        /// Tries the requested language key first, then the first entry, then the default text; a
        /// null list goes straight to the default text.
        /// </summary>
        public string GetText(string language)
        {
            var lang = this.langTexts?.FirstOrDefault(x => x.LanguageKey == language);
            if (lang != null)
            {
                return lang.Text;
            }

            lang = this.langTexts?.FirstOrDefault();
            if (lang != null)
            {
                return lang.Text;
            }

            return this.defaultText;
        }

        private bool IsEqual(SignalLanguageText items)
        {
            if (items == null)
            {
                return false;
            }

            // Two list-less instances compare their default texts with ordinal string.Equals.
            if (items.langTexts == null && this.langTexts == null)
            {
                return string.Equals(this.defaultText, items.defaultText);
            }

            if (items.langTexts == null || this.langTexts == null)
            {
                return false;
            }

            return !AreDescriptionsDifferent(items.langTexts, this.langTexts);
        }

        /// <summary>
        /// Counts must match. Each target entry's name loses its first 13 characters, the length of
        /// "Descriptions#", when it contains that marker; for example "Descriptions#de" becomes
        /// "de". That name must exist in sourceTexts with identical text. Only target entries are
        /// iterated, so the count check is what limits extra source entries.
        /// </summary>
        private static bool AreDescriptionsDifferent(IDomainObjectList<ILanguageText> targetTexts, IDomainObjectList<ILanguageText> sourceTexts)
        {
            if (targetTexts.Count != sourceTexts.Count)
            {
                return true;
            }

            foreach (var text in targetTexts)
            {
                var name = text.Name;
                if (name.Contains(DescriptionsText))
                {
                    name = text.Name.Remove(0, DescriptionsLength);
                }

                if (!sourceTexts.Contains(name) || sourceTexts[name].Text != text.Text)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
