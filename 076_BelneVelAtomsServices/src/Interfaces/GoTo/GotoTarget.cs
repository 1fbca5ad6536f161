/*
 * A go-to target entry with a required filter text and an optional title, plus freely settable
 * display data such as description, icon, priority, subtitle and tag. Every member is virtual, so
 * derived targets can compute their values.
 */
using System;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.Interfaces.GoTo
{
    public class GotoTarget : IGotoTarget
    {
        #region Constructors

        /// <summary>
        /// Only filterText is checked; title may be null, and ToString then prints an empty title.
        /// </summary>
        public GotoTarget([NotNull] String filterText, String title)
        {
            if (filterText == null)
            {
                throw new ArgumentNullException("filterText");
            }
            this.filterText = filterText;
            this.title = title;
        }

        #endregion

        #region Public Properties

        public virtual String Description { get; set; }

        /// <summary>
        /// The setter does not repeat the constructor's null check.
        /// </summary>
        public virtual String FilterText
        {
            get { return filterText; }
            set { filterText = value; }
        }

        public virtual Object Icon { get; set; }

        public virtual Double Priority { get; set; }

        public virtual String SubTitle { get; set; }

        public virtual String Title
        {
            get { return title; }
            set { title = value; }
        }

        public virtual Object Tag { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Example: title "Open" and filter text "open file" give "Title: Open, FilterText: open
        /// file"; it reads the virtual properties, so overrides show up here.
        /// </summary>
        public override String ToString()
        {
            return String.Format("Title: {0}, FilterText: {1}", Title, FilterText);
        }

        #endregion

        #region Private Fields

        private String filterText;
        private String title;

        #endregion
    }
}
