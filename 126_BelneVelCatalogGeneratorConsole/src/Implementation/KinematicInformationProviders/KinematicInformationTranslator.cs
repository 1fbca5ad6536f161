/*
 * Fills gaps in reference kinematic entries from a lookup list. Translate is an iterator, so
 * entries are only matched and changed as the caller enumerates the result. Find picks the first
 * lookup entry with the same article number, then falls back to the same material name, both
 * compared case-insensitively. The reference objects are changed in place and yielded, so the list
 * passed in sees the filled values too.
 */
namespace BelneVel.CatalogGeneratorConsole.Implementation.KinematicInformationProviders
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Translates the reference robot data through the lookup data: a reference entry takes what it
    /// lacks from the lookup entry of the same article number (or, without one, the same material
    /// name). Entries without a lookup entry stay as they are.
    /// </summary>
    internal class KinematicInformationTranslator
    {
        /// <summary>
        /// Its entries are modified in place by Translate.
        /// </summary>
        private readonly IList<KinematicInformation> reference;

        private readonly IList<KinematicInformation> lookup;

        internal KinematicInformationTranslator(IList<KinematicInformation> reference, IList<KinematicInformation> lookup)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            if (lookup == null)
            {
                throw new ArgumentNullException("lookup");
            }

            this.reference = reference;
            this.lookup = lookup;
        }

        internal IEnumerable<KinematicInformation> Translate()
        {
            foreach (KinematicInformation kin in this.reference)
            {
                KinematicInformation match = this.Find(kin);
                if (match != null)
                {
                    // Strings count as missing when null or empty, Payload and Range when
                    // negative, and AdditionalComponents when null. Example: Payload -1 with a
                    // match Payload of 6 becomes 6, while Payload 0 stays 0.
                    kin.MaterialName = string.IsNullOrEmpty(kin.MaterialName) ? match.MaterialName : kin.MaterialName;
                    kin.ArticleNumber = string.IsNullOrEmpty(kin.ArticleNumber) ? match.ArticleNumber : kin.ArticleNumber;
                    kin.Folder = string.IsNullOrEmpty(kin.Folder) ? match.Folder : kin.Folder;
                    kin.Payload = kin.Payload < 0 ? match.Payload : kin.Payload;
                    kin.Range = kin.Range < 0 ? match.Range : kin.Range;
                    kin.AdditionalComponents = kin.AdditionalComponents ?? match.AdditionalComponents;
                }

                yield return kin;
            }
        }

        private KinematicInformation Find(KinematicInformation kin)
        {
            if (!string.IsNullOrEmpty(kin.ArticleNumber))
            {
                // If the article number finds nothing, the search still falls back to the material
                // name.
                KinematicInformation byArticle = this.lookup.FirstOrDefault(l => string.Equals(l.ArticleNumber, kin.ArticleNumber, StringComparison.OrdinalIgnoreCase));
                if (byArticle != null)
                {
                    return byArticle;
                }
            }

            // Returns null when neither key is set or neither finds an entry.
            return string.IsNullOrEmpty(kin.MaterialName)
                ? null
                : this.lookup.FirstOrDefault(l => string.Equals(l.MaterialName, kin.MaterialName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
