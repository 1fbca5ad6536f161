/*
 * Declares the descriptive fields of a solution as read-write strings and the many-valued fields
 * as get-only lists. It adds a name-value collection of user data and Save.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Syritia.Components
{
    /// <summary>
    /// The descriptive metadata of a solution (title, creators, dates, rights ...) and its extended user data.
    /// </summary>
    public interface ISolutionInfo
    {
        string Abstract { get; set; }

        /// <summary>
        /// The lists have no setter, so changing their items in place is the only way to change
        /// them.
        /// </summary>
        IList<string> Alternatives { get; }

        string Audience { get; set; }

        string Available { get; set; }

        IList<string> BibliographicCitations { get; }

        IList<string> Contributors { get; }

        string Coverage { get; set; }

        /// <summary>
        /// Date fields are plain strings, so the interface fixes no date format.
        /// </summary>
        string Created { get; set; }

        IList<string> Creators { get; }

        string Date { get; set; }

        string DateAccepted { get; set; }

        string DateCopyrighted { get; set; }

        string DateSubmitted { get; set; }

        string Description { get; set; }

        string EducationLevel { get; set; }

        string Extent { get; set; }

        string Format { get; set; }

        string Identifier { get; set; }

        string Issued { get; set; }

        string Language { get; set; }

        IList<string> Licenses { get; }

        string Mediator { get; set; }

        IList<string> Modifies { get; }

        IList<string> Publishers { get; }

        IList<string> Relations { get; }

        IList<string> Resources { get; }

        string Rights { get; set; }

        IList<string> Subjects { get; }

        IList<string> TableOfContents { get; }

        string Title { get; set; }

        string Type { get; set; }

        string Valid { get; set; }

        /// <summary>
        /// User data travels as a whole NameValueCollection in both directions rather than through
        /// single keys.
        /// </summary>
        NameValueCollection GetExtendedInfo();

        void SetExtendedInfo(NameValueCollection userData);

        void Save();
    }
}
