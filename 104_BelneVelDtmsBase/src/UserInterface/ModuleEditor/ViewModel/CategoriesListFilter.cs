using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel
{
    /// <summary>
    /// Contains the search and filter information.
    /// </summary>
    /// <remarks>
    /// This is extracted out of <see cref="CategoriesListViewModel"/> to further support separation of concerns.
    /// </remarks>
    internal static class CategoriesListFilter
    {
        /// <summary>
        /// This method will return true if all of the words in the search terms are found in the module descriptions catalog parameters.
        /// This is an internal method used for generating the list of catalogs. It is up to the caller to ensure the parameters are valid.
        /// The parameters can be null, if searchTerms is null that means the search text was null or empty, in that case the method will
        /// return true if the module description is a submodule or is in the plugged modules list, which means only those items will show
        /// as main items.
        /// </summary>
        internal static bool CheckModuleDescription(ModuleDescriptionViewModel moduleDescr, IList<string> searchTerms, IList<string> allPluggableModuleIds)
        {            
            // With no search terms this keeps every main module and only those submodules whose Id
            // is in allPluggableModuleIds. A null item is always rejected.
            return ContainsSearchTerms(searchTerms, moduleDescr) && IsModuleOrPluggableSubModule(allPluggableModuleIds, moduleDescr);
        }

        /// <summary>
        /// Because one term can contain another, e.g. "HD" and "HD2", this method will sort and filter search terms so that
        /// no term is contained in another. This is an internal method used for generating the list of catalogs. It is up to
        /// the caller to ensure the parameters are valid.
        /// </summary>
        internal static IList<string> CreateSearchTerms(IList<string> list)
        {
            // An empty list is returned as the same instance, and null becomes a new empty list.
            if (list == null || !list.Any())
            {
                return list ?? new List<string>();
            }

            // Terms are lowercased here because ModuleDescriptionContainsValue lowercases only its
            // targets. A term that contains another is kept, because every term must match and a
            // match on the longer term implies the shorter one. Example: ["HD2","hd","IO"] becomes
            // ["hd2","io"]. Duplicates collapse to a single entry.
            var terms = list.ToList().ConvertAll(x => x.ToLowerInvariant());
            var len = terms.Count;
            for (var i = 0; i < len; i++)
            {
                for (var j = i + 1; j < len; j++)
                {
                    if (terms[i].Contains(terms[j]))
                    {
                        terms.RemoveAt(j);
                        j -= 1;
                        len -= 1;
                    }
                    else if (terms[j].Contains(terms[i]))
                    {
                        // Removing index i shifts the next term into its place, so i is stepped
                        // back and the same index is checked again.
                        terms.RemoveAt(i);
                        i -= 1;
                        len -= 1;
                        break;
                    }
                }
            }

            return terms;
        }

        /// <summary>
        /// Splits a given text to its terms seperated by any character that is not a letter or digit <see cref="char.IsLetterOrDigit(char)" />.
        /// </summary>
        internal static IList<string> SplitSearchTextToTerms(string searchText)
        {
            // Case is kept and separators never produce empty terms. Example: "HD--2 io" gives
            // ["HD","2","io"]. Null or empty text gives an empty list.
            var searchTerms = new List<string>();
            if (!string.IsNullOrEmpty(searchText))
            {
                var builder = new StringBuilder();
                var characters = searchText.ToCharArray();
                foreach (var chr in characters)
                {
                    if (char.IsLetterOrDigit(chr))
                    {
                        builder.Append(chr);
                    }
                    else
                    {
                        if (builder.Length > 0)
                        {
                            searchTerms.Add(builder.ToString());
                        }

                        builder = new StringBuilder();
                    }
                }

                if (builder.Length > 0)
                {
                    searchTerms.Add(builder.ToString());
                }
            }

            return searchTerms;
        }

        /// <summary>
        /// This method will return true if all of the words in the search terms are found in the module descriptions fields:
        /// display name, order number, description. It is up to the caller to ensure the parameters are valid.
        /// The parameters can be null, in this case the method will return true because it means the user has not entered any search terms.
        /// </summary>
        static bool ContainsSearchTerms(IList<string> searchTerms, ModuleDescriptionViewModel moduleDescr)
        {
            if (searchTerms == null || !searchTerms.Any())
            {
                return true;
            }

            if (moduleDescr == null)
            {
                return false;
            }

            // Each term only needs to match one of the three fields, and different terms may match
            // different fields. Example: "hd2" matches a DisplayName of "XHD2-A".
            var result = true;
            foreach (var term in searchTerms)
            {
                result &= ModuleDescriptionContainsValue(term, moduleDescr.DisplayName, moduleDescr.OrderNumber, moduleDescr.Description);
                if (!result)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Checks if a <see cref="ModuleDescriptionViewModel"/> is a pluggable submodule that we can show or a module
        /// (this time without parameters). This is an internal method used for generating the list of catalogs.
        /// It is up to the caller to ensure the parameters are valid.
        /// </summary>
        static bool IsModuleOrPluggableSubModule(IEnumerable<string> allPluggableModuleIds,
            ModuleDescriptionViewModel moduleDescr)
        {
            // Id matching uses string.Equals, so it is ordinal and case-sensitive. A null id list
            // hides every submodule.
            return moduleDescr != null && (!moduleDescr.IsSubmodule || allPluggableModuleIds != null && allPluggableModuleIds.Any(x => x.Equals(moduleDescr.Id)));
        }

        /// <summary>
        /// Compares the lower-case invariant form of each target and returns true if the <paramref name="value"/> is part of any member of targets. 
        /// It is up to the caller to ensure the parameters are valid.
        /// Null targets are skipped; if targets itself is null the method returns false.
        /// </summary>
        static bool ModuleDescriptionContainsValue(string value, params string[] targets)
        {
            var result = false;
            if (targets != null)
            {
                foreach (var target in targets)
                {
                    // Contains is ordinal, so value must already be lowercase to match.
                    result |= target != null && target.ToLowerInvariant().Contains(value);
                    if (result)
                    {
                        break;
                    }
                }
            }

            return result;
        }
    }
}
