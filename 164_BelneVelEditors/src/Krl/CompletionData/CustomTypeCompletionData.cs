namespace BelneVel.Editors.Krl.CompletionData
{
    using System.Windows.Media;

    using BelneVel.Editors.Common.CodeCompletion;
    using BelneVel.Editors.Properties;
    using BelneVel.Krl2.ObjectModel;

    using CoreUtil;

    using CompletionData = BelneVel.Editors.Common.CodeCompletion.CompletionData;

    /// <summary>
    /// Completion item for a structure or enumeration type declared in the program, inserted by name.
    /// </summary>
    public sealed class CustomTypeCompletionData : CompletionData
    {
        private readonly CustomDataType type;

        public CustomTypeCompletionData(CustomDataType type)
        {
            this.type = type;
            this.UsageName = $"CustomType.{type.Name}";
            this.Priority = CodeCompletionDataUsageCache.GetPriority(this.UsageName, false);
        }

        public override object Description => this.type.Name;

        /// <summary>
        /// Enumerations get the enumeration icon, structures the object icon.
        /// </summary>
        public override ImageSource Image => this.type.Type == KnownCustomTypes.Enum
            ? Resources.EnumType.ToBitmapSource()
            : Resources.Object.ToBitmapSource();

        public override string Text => this.type.Name;
    }
}
