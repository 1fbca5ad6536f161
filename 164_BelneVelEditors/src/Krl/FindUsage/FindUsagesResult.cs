using System;
using System.Collections.Generic;
using System.Windows.Controls;
using JetBrains.Annotations;

namespace BelneVel.Editors.Krl.FindUsage
{
    internal class FindUsagesResult : IFindUsagesResult
    {
        /// <summary>
        /// Returned by Empty, so every caller of Empty gets the same instance and the same flags.
        /// </summary>
        private static readonly FindUsagesResult EmptyInstance = new FindUsagesResult(new IUsage[] {}, string.Empty);
        private readonly DataTemplateSelector headerTemplateSelector;

        /// <summary>
        /// Can be set on the shared empty instance; a change would affect every holder of Empty.
        /// </summary>
        private bool isNotSupported;

        public FindUsagesResult(IList<IUsage> usages, string title)
            : this(usages, title, null)
        {
        }

        /// <summary>
        /// A null selector is allowed and is returned unchanged by HeaderTemplateSelector.
        /// </summary>
        public FindUsagesResult([NotNull] IList<IUsage> usages, [NotNull] string title,
                                [CanBeNull] DataTemplateSelector headerTemplateSelector)
        {
            if (usages == null)
            {
                throw new ArgumentNullException("usages");
            }

            if (title == null)
            {
                throw new ArgumentNullException("title");
            }

            this.Usages = usages;
            this.Title = title;
            this.headerTemplateSelector = headerTemplateSelector;
        }

        public string Title { get; internal set; }

        public IList<IUsage> Usages { get; internal set; }

        public virtual DataTemplateSelector HeaderTemplateSelector
        {
            get
            {
                return this.headerTemplateSelector;
            }
        }

        public bool IsEmpty
        {
            get
            {
                // Throws if Usages has been set to null through the internal setter, because only
                // the constructor checks for null.
                return this.Usages.Count == 0;
            }
        }

        public bool IsNotSupported
        {
            get
            {
                return this.isNotSupported;
            }
            set
            {
                this.isNotSupported = value;
            }
        }

        internal static FindUsagesResult Empty
        {
            get
            {
                return EmptyInstance;
            }
        }

        /// <summary>
        /// Returns a new empty instance with IsNotSupported set, so the result can be told apart
        /// from Empty.
        /// </summary>
        internal static FindUsagesResult NotSupported
        {
            get
            {
                return new FindUsagesResult(new IUsage[] {}, string.Empty) { IsNotSupported = true };
            }
        }
    }
}
