/*
 * Defines string keys that name injectable methods, grouped under the Baustein and HytTechhandler
 * regions. Every key except GetRegexPatternsForToolBaseExtTcpFoldReplacement takes its value from
 * its own field name through nameof, so renaming a field also changes the key. Several keys,
 * including CanCopy, CanPaste, OnParentChanged, OnFirstUsing, OnMigrateParameters,
 * CanDoBlockChange and OnBlockChange, share their names with overrides in NewMovementInlineForm.
 * OnKrlModelCreated shares its name with the hook in SplineBasePtpSplBlock.
 */
namespace BelneVel.Common.Technology.MovementBasics
{
    public class InjectionMethods
    {
        #region Baustein
        #region Design
        public static readonly string GetCodeGenerators = nameof(GetCodeGenerators);
        #endregion
        #region Techhandler
        #region Standard
        /// <summary>
        /// OnCloseBefore sits in the Standard region while OnCloseAfter sits in Edit; region
        /// placement has no effect on the key values.
        /// </summary>
        public static readonly string OnCloseBefore = nameof(OnCloseBefore);
        public static readonly string OnParentChanged = nameof(OnParentChanged);
        public static readonly string OnDisplayInlineFormAfter = nameof(OnDisplayInlineFormAfter);
        #endregion
        #region Edit
        public static readonly string CanOpen = nameof(CanOpen);
        public static readonly string CanClose = nameof(CanClose);
        public static readonly string CanCopy = nameof(CanCopy);
        public static readonly string CanPaste = nameof(CanPaste);

        public static readonly string OnInitialized = nameof(OnInitialized);
        public static readonly string OnDisplayInlineFormBefore = nameof(OnDisplayInlineFormBefore);
        public static readonly string OnPasteBefore = nameof(OnPasteBefore);
        public static readonly string OnGetParameters = nameof(OnGetParameters);
        public static readonly string OnPasteAfter = nameof(OnPasteAfter);
        public static readonly string OnCloseAfter = nameof(OnCloseAfter);
        public static readonly string AddElementsAfter = nameof(AddElementsAfter);
        public static readonly string OnKrlModelCreated = nameof(OnKrlModelCreated);

        #endregion
        #endregion
        #endregion

        #region HytTechhandler

        #region Design
        public static readonly string GetModelGenerators = nameof(GetModelGenerators);
        #endregion
        #region Techhandler
        #region Standard
        public static readonly string OnFirstUsing = nameof(OnFirstUsing);
        #endregion
        #region Edit
        /// <summary>
        /// Gibt true zurück, wenn der Code überhaupt irgendwelche Auswirkungen hat. Z.B. #BLOCK_BEGIN und #BLOCK_END
        /// wird in manchen Situationen nicht erzeugt
        /// </summary>
        public static readonly string ShouldCodeBeGenerated = nameof(ShouldCodeBeGenerated);
        /// <summary>
        /// Übergibt alle geänderten Werte (z.B. inkl. der Settable) wenn im Menü auf "Anwenden" gedrückt wird.
        /// </summary>
        public static readonly string GetChangedValues = nameof(GetChangedValues);
        /// <summary>
        /// OnChildConvertBefore and OnChildConvertAfter form a before/after pair, like
        /// OnPasteBefore and OnPasteAfter.
        /// </summary>
        public static readonly string OnChildConvertBefore = nameof(OnChildConvertBefore);
        public static readonly string OnChildConvertAfter = nameof(OnChildConvertAfter);
        public static readonly string CanChangeInlineForm = nameof(CanChangeInlineForm);
        #endregion
        #region Provider
        /// <summary>
        /// Unlike the other keys, the value here is not the field name but
        /// AddRegexPatternsForToolBaseExtTcpFoldReplacement. Anything that matches by the string
        /// must use the Add prefix, while code that refers to the field is unaffected.
        /// </summary>
        public static readonly string GetRegexPatternsForToolBaseExtTcpFoldReplacement = "AddRegexPatternsForToolBaseExtTcpFoldReplacement";
        #endregion
        #endregion

        public static readonly string OnMigrateParameters = nameof(OnMigrateParameters);
        public static readonly string CanDelete = nameof(CanDelete);
        public static readonly string OnDelete = nameof(OnDelete);
        public static readonly string CanDoBlockChange = nameof(CanDoBlockChange);
        public static readonly string OnBlockChange = nameof(OnBlockChange);
        #endregion
    }
}
