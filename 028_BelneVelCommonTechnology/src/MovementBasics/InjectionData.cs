/*
 * Defines string keys for injected data, each taking its value from its own field name through
 * nameof, so renaming a field also changes the key string. The fields are static readonly rather
 * than const, so they cannot be used where a compile-time constant is required, such as switch
 * cases or attribute arguments. The regions only group the keys and add no behaviour.
 */
namespace BelneVel.Common.Technology.MovementBasics
{
	public class InjectionData
	{
        
        #region MovementBase
        /// <summary>
        /// FrameData and MovementData share their names with the properties that
        /// NewMovementInlineForm fills during quick insert.
        /// </summary>
        public static readonly string FrameData = nameof(FrameData);
        public static readonly string MovementData = nameof(MovementData);
        #endregion
        #region Baustein
        #region Allgemein
        public static readonly string InlineFormGenerator = nameof(InlineFormGenerator);
        public static readonly string Jogging = nameof(Jogging);
        public static readonly string Messages = nameof(Messages);
        public static readonly string Softkeybars = nameof(Softkeybars);
        #endregion
        #region Injections
        /// <summary>
        /// Datum: s. Injection.ChangedValues
        /// </summary>
        public static readonly string ChangedValues = nameof(ChangedValues);
        #endregion
        public static readonly string Variables = nameof(Variables);
        public static readonly string Parameters = nameof(Parameters);
        #region Techhandler
        #region Allgemein
        public static readonly string PasteBuffer = nameof(PasteBuffer);
        public static readonly string CopyPasteSourceKrlModel = nameof(CopyPasteSourceKrlModel);
        public static readonly string KrlModel = nameof(KrlModel);
        public static readonly string ProviderName = nameof(ProviderName);
        public static readonly string GlobalCache = nameof(GlobalCache);
        public static readonly string ModuleParameters = nameof(ModuleParameters);
        public static readonly string OnCloseAction = nameof(OnCloseAction);
        #endregion
        #region Design
        public static readonly string Commands = nameof(Commands);
        #endregion
        #region Provider
        public static readonly string Configuration = nameof(Configuration);
        public static readonly string DataProvider = nameof(DataProvider);
        public static readonly string Injection = nameof(Injection);
        public static readonly string ServiceProvider = nameof(ServiceProvider);
        #endregion
        public static readonly string OpenReason = nameof(OpenReason);
        public static readonly string UserAccess = nameof(UserAccess);
        #endregion
        #region HytTechHandler
        /// <summary>
        /// Has the same value, "MovementBase", as InjectionCategories.MovementBase, so either field
        /// yields the same key string.
        /// </summary>
        public static readonly string MovementBase = nameof(MovementBase);
        public static readonly string Module = nameof(Module);
        #endregion
        #region Provider
        public static readonly string ParentParameters = nameof(ParentParameters);
        /// <summary>
        /// Data key for the regex patterns. The related method key in InjectionMethods has the
        /// different value AddRegexPatternsForToolBaseExtTcpFoldReplacement, so the two strings
        /// cannot be swapped for one another.
        /// </summary>
        public static readonly string RegexPatternsForToolBaseExtTcpFoldReplacement = nameof(RegexPatternsForToolBaseExtTcpFoldReplacement);
        public static readonly string MovementTypeChanged = nameof(MovementTypeChanged);
        public static readonly string OldParamsToMigrate = nameof(OldParamsToMigrate);
        public static readonly string EditOperation = nameof(EditOperation);
        public static readonly string DeleteFoldLineNumber = nameof(DeleteFoldLineNumber);

        #endregion
        #endregion
    }
}
