/*
 * Offers an enumeration type in completion lists by name. Its icon is an enum image, and its
 * priority comes from a usage cache keyed by "EnumType." plus the name.
 */
namespace BelneVel.Editors.Krl.CompletionData
{
    using System.Windows.Media;

    using BelneVel.Editors.Common.CodeCompletion;
    using BelneVel.Editors.Properties;
    using BelneVel.Krl2.Contracts;

    using CoreUtil;

    using CompletionData = BelneVel.Editors.Common.CodeCompletion.CompletionData;

    /// <summary>
    /// Completion item for an enumeration type visible in the current routine, inserted by name.
    /// </summary>
    public sealed class EnumTypeCompletionData : CompletionData
    {
        private readonly string name;

        public EnumTypeCompletionData(IKrlEnumDeclaration enumDeclaration)
        {
            this.name = enumDeclaration.Name;
            // The key is shared by every item with this enum name, so usage counts across lists.
            this.UsageName = $"EnumType.{this.name}";
            this.Priority = CodeCompletionDataUsageCache.GetPriority(this.UsageName, false);
        }

        public override object Description => this.name;

        /// <summary>
        /// The resource is converted to an ImageSource on every read.
        /// </summary>
        public override ImageSource Image => Resources.EnumType.ToBitmapSource();

        public override string Text => this.name;
    }
}
