namespace BelneVel.InspectionFunctionApi.Implementation.ReadOnlySyritiaComponents
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using Syritia.Components;
    using Contracts.ReadOnlySyritiaComponents;
    using JetBrains.Annotations;

    /// <summary>
    /// Read-only view over a solution info. Getters pass straight through, and every setter, Save
    /// and SetExtendedInfo throw NotSupportedException instead of silently ignoring the write.
    /// </summary>
    public class ReadOnlySolutionInfo : IReadOnlySolutionInfo
    {
        /// <summary>
        /// Never null after construction, since the constructor rejects null.
        /// </summary>
        [NotNull]
        private readonly ISolutionInfo solutionInfo;

        public ReadOnlySolutionInfo([NotNull] ISolutionInfo solutionInfo)
        {
            // Reject null here so every later getter can dereference without a check.
            if (solutionInfo == null)
            {
                throw new ArgumentNullException(nameof(solutionInfo));
            }

            this.solutionInfo = solutionInfo;
        }

        /// Gets or sets the abstract of the resource described.
        public string Abstract
        {
            get
            {
                return this.solutionInfo.Abstract;
            }

            // Throwing keeps the wrapped metadata unchanged even when a caller uses the writable
            // ISolutionInfo contract.
            set
            {
                throw new NotSupportedException("Setting property Abstract is not allowed on readonly solution info.");
            }
        }

        /// Gets the alternatives of the resource described.
        public IList<string> Alternatives => this.solutionInfo.Alternatives;

        /// Gets or sets the audience of the resource described.
        public string Audience
        {
            get
            {
                return this.solutionInfo.Audience;
            }

            set
            {
                throw new NotSupportedException("Setting property Audience is not allowed on readonly solution info.");
            }
        }

        /// Gets or sets the available of the resource described.
        public string Available
        {
            get
            {
                return this.solutionInfo.Available;
            }

            set
            {
                throw new NotSupportedException("Setting property Available is not allowed on readonly solution info.");
            }
        }

        /// Gets the bibliographic citations of the resource described.
        public IList<string> BibliographicCitations => this.solutionInfo.BibliographicCitations;

        /// Gets the contributors of the resource described.
        public IList<string> Contributors => this.solutionInfo.Contributors;

        /// Gets or sets the coverage of the resource described.
        public string Coverage
        {
            get
            {
                return this.solutionInfo.Coverage;
            }

            set
            {
                throw new NotSupportedException("Setting property Coverage not allowed on readonly solution info.");
            }
        }

        /// Gets or sets the created of the resource described.
        public string Created
        {
            get
            {
                return this.solutionInfo.Created;
            }

            set
            {
                throw new NotSupportedException("Setting property Created is not allowed on readonly solution info.");
            }
        }

        /// Gets the creators of the resource described.
        public IList<string> Creators => this.solutionInfo.Creators;

        /// Gets or sets the date of the resource described.
        public string Date
        {
            get
            {
                return this.solutionInfo.Date;
            }

            set
            {
                throw new NotSupportedException("Setting property Date is not allowed on readonly solution info.");
            }
        }

        /// Gets or sets the dateAccepted of the resource described.
        public string DateAccepted
        {
            get
            {
                return this.solutionInfo.DateAccepted;
            }

            set
            {
                throw new NotSupportedException("Setting property DateAccepted is not allowed on readonly solution info.");
            }
        }

        /// Gets or sets the dateCopyrighted of the resource described.
        public string DateCopyrighted
        {
            get
            {
                return this.solutionInfo.DateCopyrighted;
            }

            set
            {
                throw new NotSupportedException("Setting property DateCopyrighted is not allowed on readonly solution info.");
            }
        }

        /// Gets or sets the dateSubmitted of the resource described.
        public string DateSubmitted
        {
            get
            {
                return this.solutionInfo.DateSubmitted;
            }

            set
            {
                throw new NotSupportedException("Setting property DateSubmitted is not allowed on readonly solution info.");
            }
        }

        /// Gets or sets the description of the resource described.
        public string Description
        {
            get
            {
                return this.solutionInfo.Description;
            }

            set
            {
                throw new NotSupportedException("Setting property Description is not allowed on readonly solution info.");
            }
        }

        /// Gets or sets the educationLevel of the resource described.
        public string EducationLevel
        {
            get
            {
                return this.solutionInfo.EducationLevel;
            }

            set
            {
                throw new NotSupportedException("Setting property EducationLevel is not allowed on readonly solution info.");
            }
        }

        /// Gets or sets the extent of the resource described.
        public string Extent
        {
            get
            {
                return this.solutionInfo.Extent;
            }

            set
            {
                throw new NotSupportedException("Setting property Extent is not allowed on readonly solution info.");
            }
        }

        /// Gets or sets the format of the resource described.
        public string Format
        {
            get
            {
                return this.solutionInfo.Format;
            }

            set
            {
                throw new NotSupportedException("Setting property Format is not allowed on readonly solution info.");
            }
        }

        /// Gets or sets the identifier of the resource described.
        public string Identifier
        {
            get
            {
                return this.solutionInfo.Identifier;
            }

            set
            {
                throw new NotSupportedException("Setting property Identifier is not allowed on readonly solution info.");
            }
        }

        /// Gets or sets the issued of the resource described.
        public string Issued
        {
            get
            {
                return this.solutionInfo.Issued;
            }

            set
            {
                throw new NotSupportedException("Setting property Issued is not allowed on readonly solution info.");
            }
        }

        /// Gets or sets the language of the resource described.
        public string Language
        {
            get
            {
                return this.solutionInfo.Language;
            }

            set
            {
                throw new NotSupportedException("Setting property Language is not allowed on readonly solution info.");
            }
        }

        /// Gets the licenses of the resource described.
        public IList<string> Licenses => this.solutionInfo.Licenses;

        /// Gets or sets the mediator of the resource described.
        public string Mediator
        {
            get
            {
                return this.solutionInfo.Mediator;
            }

            set
            {
                throw new NotSupportedException("Setting property Mediator is not allowed on readonly solution info.");
            }
        }

        /// Gets the modifies of the resource described.
        public IList<string> Modifies => this.solutionInfo.Modifies;

        /// Gets the publishers of the resource described.
        public IList<string> Publishers => this.solutionInfo.Publishers;

        /// Gets the relations of the resource described.
        public IList<string> Relations => this.solutionInfo.Relations;

        /// Gets the resources of the resource described.
        public IList<string> Resources => this.solutionInfo.Resources;

        /// Gets or sets the rights of the resource described.
        public string Rights
        {
            get
            {
                return this.solutionInfo.Rights;
            }

            set
            {
                throw new NotSupportedException("Setting property Rights is not allowed on readonly solution info.");
            }
        }

        /// Gets the subjects of the resource described.
        public IList<string> Subjects => this.solutionInfo.Subjects;

        /// Gets the tableofContents of the resource described.
        public IList<string> TableOfContents => this.solutionInfo.TableOfContents;

        /// Gets or sets the title of the resource described.
        public string Title
        {
            get
            {
                return this.solutionInfo.Title;
            }

            set
            {
                throw new NotSupportedException("Setting property Title is not allowed on readonly solution info.");
            }
        }

        /// Gets or sets the type of the resource described.
        public string Type
        {
            get
            {
                return this.solutionInfo.Type;
            }

            set
            {
                throw new NotSupportedException("Setting property Type is not allowed on readonly solution info.");
            }
        }

        /// Gets or sets the valid of the resource described.
        public string Valid
        {
            get
            {
                return this.solutionInfo.Valid;
            }

            set
            {
                throw new NotSupportedException("Setting property Valid is not allowed on readonly solution info.");
            }
        }

        public NameValueCollection GetExtendedInfo()
        {
            NameValueCollection extendedInfo = this.solutionInfo.GetExtendedInfo();
            // The collection is wrapped rather than returned directly, so callers cannot edit the
            // underlying extended info. A null from the source is passed through as null.
            return extendedInfo == null ? null : new ReadOnlyNameValueCollection(extendedInfo);
        }

        /// <summary>
        /// Saving would persist the wrapped metadata, so it is refused like every other write.
        /// </summary>
        public void Save()
        {
            throw new NotSupportedException("Saving information is not allowed on readonly solution info.");
        }

        /// <summary>
        /// Refused for the same reason as the property setters, so the extended info stays as the
        /// source holds it.
        /// </summary>
        public void SetExtendedInfo(NameValueCollection userData)
        {
            throw new NotSupportedException("Setting extended information is not allowed on readonly solution info.");
        }
    }
}
