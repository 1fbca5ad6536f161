namespace BelneVel.MergeComponent.Images
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using BelneVel.Controls.Imaging;

    /// <summary>
    ///     A static class to access icons that are used DataExchange.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class MergeIcons
    {
        /// <summary>
        ///     A lazy instance of the ActiveProjectIcon.
        /// </summary>
        private static readonly Lazy<IconSource> LazyActiveProjectIcon;

        /// <summary>
        ///     A lazy instance of the InitialProjectIcon.
        /// </summary>
        private static readonly Lazy<IconSource> LazyInitialProjectIcon;

        /// <summary>
        ///     A lazy instance of the BaseProjectIcon.
        /// </summary>
        private static readonly Lazy<IconSource> LazyBaseProjectIcon;

        /// <summary>
        ///     A lazy instance of the OldProjectIcon.
        /// </summary>
        private static readonly Lazy<IconSource> LazyOldProjectIcon;

        /// <summary>
        /// These are pack URIs into the BelneVel.MergeComponent assembly. Renaming that assembly or
        /// moving the .ico files under Resources breaks them at load time, not at compile time.
        /// </summary>
        static MergeIcons()
        {
            ActiveProjectIconUri =
                new Uri("pack://application:,,,/BelneVel.MergeComponent;component/Resources/ActiveProject.ico");
            InitialProjectIconUri =
                new Uri("pack://application:,,,/BelneVel.MergeComponent;component/Resources/InitialProject.ico");
            BaseProjectIconUri =
                new Uri("pack://application:,,,/BelneVel.MergeComponent;component/Resources/BaseProject.ico");
            OldProjectIconUri =
                new Uri("pack://application:,,,/BelneVel.MergeComponent;component/Resources/OldProject.ico");

            // Each icon is created on the first read of its property and then reused. Lazy<T>
            // built from a factory alone runs the factory at most once, even with concurrent
            // readers. The URIs are assigned above, before these factories can ever run.
            LazyActiveProjectIcon = new Lazy<IconSource>(() => new IconSource(ActiveProjectIconUri));
            LazyInitialProjectIcon = new Lazy<IconSource>(() => new IconSource(InitialProjectIconUri));
            LazyBaseProjectIcon = new Lazy<IconSource>(() => new IconSource(BaseProjectIconUri));
            LazyOldProjectIcon = new Lazy<IconSource>(() => new IconSource(OldProjectIconUri));
        }

        /// <summary>
        ///     The uri of the active project icon.
        /// </summary>
        public static Uri ActiveProjectIconUri { get; }

        /// <summary>
        ///     The uri of the destination project icon.
        /// </summary>
        public static Uri InitialProjectIconUri { get; }

        /// <summary>
        ///     The uri of the source project icon.
        /// </summary>
        public static Uri BaseProjectIconUri { get; }

        /// <summary>
        ///     The uri of the old project icon.
        /// </summary>
        public static Uri OldProjectIconUri { get; }

        /// <summary>
        /// Gets the <see cref="IconSource" /> of the active project icon.
        /// </summary>
        public static IconSource ActiveProjectIcon => LazyActiveProjectIcon.Value;

        /// <summary>
        /// Gets the <see cref="IconSource" /> of the destination project icon.
        /// </summary>
        public static IconSource InitialProjectIcon => LazyInitialProjectIcon.Value;

        /// <summary>
        /// Gets the <see cref="IconSource" /> of the source project icon.
        /// </summary>
        public static IconSource BaseProjectIcon => LazyBaseProjectIcon.Value;

        /// <summary>
        /// Gets the <see cref="IconSource" /> of the old project icon.
        /// </summary>
        public static IconSource OldProjectIcon => LazyOldProjectIcon.Value;
    }
}
