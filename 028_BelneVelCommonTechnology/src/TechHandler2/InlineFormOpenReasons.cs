namespace BelneVel.Common.Technology.TechHandler2
{
    using System;

    /// <summary>
    /// Reasons why an inline form should be opened.
    /// </summary>
    public class InlineFormOpenReasons
    {
        /// <summary>
        /// Open the inline form for a change.
        /// </summary>
        [Obsolete("Please use OpenAction == OpenActions.Change")]
        public const int ChangeExistingKrl = 28;

        /// <summary>
        /// Open the inline form for a change, which was opened in another inline form provider before.
        /// </summary>
        [Obsolete("Please use OpenAction == OpenActions.Change && WasOpenedByAnotherProvider")]
        public const int ChangeExistingKrlFromAnotherProvider = 8;

        /// <summary>
        /// Open the inline form for a change, which was opened by a migration from a specific provider to this provider.
        /// </summary>
        [Obsolete("Please use OpenAction == OpenActions.Change && WasOpenedByMigration")]
        public const int ChangeExistingKrlFromMigration = 16;

        /// <summary>
        /// Open the inline form for a change, which was opened by a migration from a specific provider to this provider. The opening before was in another provider.
        /// </summary>
        [Obsolete("Please use OpenAction == OpenActions.Change && WasOpenedByAnotherProvider && WasOpenedByMigration")]
        public const int ChangeExistingKrlFromMigrationFromAnotherType = 512;

        /// <summary>
        /// Open the inline form for a change, which was opened by this inline form provider before.
        /// </summary>
        [Obsolete("Please use OpenAction == OpenActions.Change && !WasOpenedByAnotherProvider")]
        public const int ChangeExistingKrlFromMyself = 4;

        /// <summary>
        /// Open the inline form for a copy.
        /// </summary>
        [Obsolete("Please use OpenAction == OpenActions.Copy")]
        public const int Copy = 32;

        /// <summary>
        /// Open the inline form for a create by user order to add a new element.
        /// </summary>
        [Obsolete("Please use OpenAction == OpenActions.New")]
        public const int CreateNewKrl = 3;

        /// <summary>
        /// Open the inline form for a create by user order to add a new element, which was opened in another inline form provider before.
        /// </summary>
        [Obsolete("Please use OpenAction == OpenActions.New && WasOpenedByAnotherProvider")]
        public const int CreateNewKrlFromAnotherProvider = 2;

        /// <summary>
        /// Open the inline form for a create by user order to add a new element, which was opened by this inline form provider before.
        /// </summary>
        [Obsolete("Please use OpenAction == OpenActions.New && !WasOpenedByAnotherProvider")]
        public const int CreateNewKrlFromMyself = 1;

        /// <summary>
        /// Open the inline form for a cut.
        /// </summary>
        [Obsolete("Please use OpenAction == OpenActions.Cut")]
        public const int Cut = 64;

        /// <summary>
        /// Open the inline form for a delete.
        /// </summary>
        [Obsolete("Please use OpenAction == OpenActions.Delete")]
        public const int Delete = 128;

        /// <summary>
        /// In fact not a reason, but needed for legacy interface.
        /// </summary>
        [Obsolete("Please use OpenAction == OpenActions.None")]
        public const int None = 0;

        /// <summary>
        /// Open the inline form for a paste.
        /// </summary>
        [Obsolete("Please use OpenAction == OpenActions.Paste")]
        public const int Paste = 256;

        /// <summary>
        /// Open the inline form for a convert.
        /// </summary>
        [Obsolete("Please use OpenAction == OpenActions.Convert")]
        public const int Convert = 1024;

        /// <summary>
        /// Set only through Initialize; instances are otherwise immutable, apart from the two
        /// internal setters below.
        /// </summary>
        private bool isCheckingAction;

        private OpenActions openAction;

        private bool wasOpenedByAnotherProvider;

        private bool wasOpenedByMigration;

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineFormOpenReasons" /> class.
        /// </summary>
        /// <param name="openAction">The reason to open an inline form.</param>
        /// <param name="wasOpenedByAnotherProvider">if set to <c>true</c> [was opened by another provider].</param>
        public InlineFormOpenReasons(OpenActions openAction, bool wasOpenedByAnotherProvider)
            : this(openAction, wasOpenedByAnotherProvider, false, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineFormOpenReasons" /> class.
        /// </summary>
        /// <param name="openAction">The reason to open an inline form.</param>
        /// <param name="wasOpenedByAnotherProvider">if set to <c>true</c> [was opened by another provider].</param>
        /// <param name="isCheckinOption">if set to <c>true</c> [checkin option].</param>
        /// <param name="parameters">The parameters of the current fold.</param>
        public InlineFormOpenReasons(OpenActions openAction, bool wasOpenedByAnotherProvider, bool isCheckinOption, InlineFormParameters parameters)
            : this(openAction, wasOpenedByAnotherProvider, parameters.ContainsKey("WereMigrated"), isCheckinOption)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineFormOpenReasons" /> class.
        /// </summary>
        /// <param name="openAction">The open action.</param>
        /// <param name="wasOpenedByAnotherProvider">if set to <c>true</c> [was opened by another provider].</param>
        /// <param name="wasOpenedByMigration">if set to <c>true</c> [was opened by migration].</param>
        /// <param name="isCheckingOption">if set to <c>true</c> [is checking option].</param>
        public InlineFormOpenReasons(OpenActions openAction, bool wasOpenedByAnotherProvider, bool wasOpenedByMigration, bool isCheckingOption)
        {
            // All public constructors run through Initialize so that flag handling stays in one
            // place.
            this.Initialize(openAction, wasOpenedByAnotherProvider, wasOpenedByMigration, isCheckingOption);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineFormOpenReasons" /> class.
        /// </summary>
        internal InlineFormOpenReasons()
            : this(OpenActions.None, false, false, false)
        {
        }

        /// <summary>
        /// Gets a value indicating whether this instance is checking action.
        /// </summary>
        public bool IsCheckingAction => this.isCheckingAction;

        /// <summary>
        /// Gets the reason to open an inline form.
        /// </summary>
        public OpenActions OpenAction => this.openAction;

        /// <summary>
        /// Gets a value indicating whether this instance was opened by another provider.
        /// </summary>
        public bool WasOpenedByAnotherProvider => this.wasOpenedByAnotherProvider;

        /// <summary>
        /// Gets a value indicating whether this instance was opened by migration.
        /// </summary>
        public bool WasOpenedByMigration => this.wasOpenedByMigration;

        /// <summary>
        /// Performs an implicit conversion from <see cref="InlineFormOpenReasons"/> to <see cref="int"/>.
        /// </summary>
        /// <param name="openReason">The open reason.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        [Obsolete("Dont cast to int. Use the properties of the class instead.")]
        public static implicit operator int(InlineFormOpenReasons openReason)
        {
            // Maps back to the old bit values. For example, Change with another provider and
            // migration gives 512, and Change by itself gives 4.
            return openReason.OpenAction switch
            {
                OpenActions.Cut => Cut,
                OpenActions.Delete => Delete,
                OpenActions.None => 0,
                OpenActions.Paste => Paste,
                OpenActions.Change => openReason.WasOpenedByAnotherProvider
                        ? openReason.WasOpenedByMigration ? ChangeExistingKrlFromMigrationFromAnotherType : ChangeExistingKrlFromAnotherProvider
                        : openReason.WasOpenedByMigration
                            ? ChangeExistingKrlFromMigration
                            : ChangeExistingKrlFromMyself,
                OpenActions.New => openReason.WasOpenedByMigration
                        ? throw new InvalidOperationException("No supported case.")
                        : openReason.WasOpenedByAnotherProvider ? CreateNewKrlFromAnotherProvider : CreateNewKrlFromMyself,
                OpenActions.Copy => Copy,
                OpenActions.Convert => Convert,
                _ => throw new NotSupportedException(),
            };
        }

        /// <summary>
        /// Casting from int should not be needed anymore.
        /// </summary>
        /// <param name="integer">The integer to cast from.</param>
        /// <returns>
        /// The conversion result.
        /// </returns>
        [Obsolete("Casting from int should not be needed anymore.")]
        public static implicit operator InlineFormOpenReasons(int integer)
        {
            // Starts from None and is then overwritten by InitializeFromInt.
            InlineFormOpenReasons result = new InlineFormOpenReasons();
            result.InitializeFromInt(integer);

            return result;
        }

        /// <summary>
        /// These setters change the state after construction and skip the checks made in
        /// Initialize.
        /// </summary>
        internal void SetOpenedByAnotherProvider() => this.wasOpenedByAnotherProvider = true;

        internal void SetWasMigrated() => this.wasOpenedByMigration = true;

        /// <summary>
        /// Initialize the specified open reason.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="openedByAnotherProvider">if set to <c>true</c> this instance was open by another provider.</param>
        /// <param name="openedByMigration">if set to <c>true</c> this instance was opened by migration.</param>
        /// <param name="checkingOption">if set to <c>true</c> this instance is checking option enabled.</param>
        private void Initialize(OpenActions action, bool openedByAnotherProvider, bool openedByMigration, bool checkingOption)
        {
            // Reads the fields before they are assigned below, so it tests the instance's previous
            // state, not the arguments.
            if (this.openAction != OpenActions.Change && this.wasOpenedByMigration)
            {
                throw new ArgumentException("Migration can only be used with change.", nameof(openedByMigration));
            }

            this.openAction = action;
            this.wasOpenedByAnotherProvider = openedByAnotherProvider;
            this.wasOpenedByMigration = openedByMigration;
            this.isCheckingAction = checkingOption;
        }

        /// <summary>
        /// Initializes from the old int options.
        /// </summary>
        /// <param name="i">The openReason as int.</param>
        /// <see cref="ChangeExistingKrlFromAnotherProvider"/>
        /// <see cref="ChangeExistingKrlFromMigrationFromAnotherType"/>
        /// <see cref="ChangeExistingKrlFromMigration"/>
        /// <see cref="ChangeExistingKrlFromMyself"/>
        /// <see cref="Copy"/>
        /// <see cref="CreateNewKrlFromAnotherProvider"/>
        /// <see cref="CreateNewKrlFromMyself"/>
        /// <see cref="Cut"/>
        /// <see cref="Delete"/>
        /// <see cref="None"/>
        /// <see cref="Paste"/>
        private void InitializeFromInt(int i)
        {
            // Only exact single values are recognised; combined bits are not decoded. Unknown
            // values, including 0 and 3, fall to None.
            switch (i)
            {
                case ChangeExistingKrlFromAnotherProvider:
                    this.Initialize(OpenActions.Change, true, false, false);
                    break;

                case ChangeExistingKrlFromMigration:
                    this.Initialize(OpenActions.Change, false, true, false);
                    break;

                case ChangeExistingKrlFromMigrationFromAnotherType:
                    this.Initialize(OpenActions.Change, true, true, false);
                    break;

                case ChangeExistingKrlFromMyself:
                    this.Initialize(OpenActions.Change, false, false, false);
                    break;

                case Copy:
                    this.Initialize(OpenActions.Copy, false, false, false);
                    break;

                case CreateNewKrlFromAnotherProvider:
                    this.Initialize(OpenActions.New, true, false, false);
                    break;

                case CreateNewKrlFromMyself:
                    this.Initialize(OpenActions.New, false, false, false);
                    break;

                case Cut:
                    this.Initialize(OpenActions.Cut, false, false, false);
                    break;

                case Delete:
                    this.Initialize(OpenActions.Delete, false, false, false);
                    break;

                case Paste:
                    this.Initialize(OpenActions.Paste, false, false, false);
                    break;

                case Convert:
                    this.Initialize(OpenActions.Convert, false, false, false);
                    break;

                default:
                    this.Initialize(OpenActions.None, false, false, false);
                    break;
            }
        }
    }
}
