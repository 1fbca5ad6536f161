namespace BelneVel.Editors.Krl.CompletionData
{
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.Editors.Common.CodeCompletion;
    using BelneVel.Krl2;
    using BelneVel.Krl2.ObjectModel;

    using CompletionData = BelneVel.Editors.Common.CodeCompletion.CompletionData;

    /// <summary>
    /// Completion item for a KRL keyword, inserted as written; its priority follows how often it was
    /// chosen.
    /// </summary>
    public sealed class KeywordCompletionData : CompletionData
    {
        private readonly string keyword;

        public KeywordCompletionData(string keyword)
        {
            this.keyword = keyword;
            this.UsageName = "Keyword." + keyword;
            this.Priority = CodeCompletionDataUsageCache.GetPriority(this.UsageName, false);
        }

        public override string Text => this.keyword;

        public override object Description => this.keyword;

        /// <summary>
        /// An item for each KRL keyword that is not a data type name (data types have items of their
        /// own), in alphabetical order.
        /// </summary>
        public static IEnumerable<KeywordCompletionData> GetAll()
        {
            var dataTypeNames = new HashSet<string>(BaseDataType.GetAll().Select(t => t.ToKrl()), System.StringComparer.OrdinalIgnoreCase);
            return KeywordTable.AllKeywords
                .Where(k => !dataTypeNames.Contains(k))
                .OrderBy(k => k, System.StringComparer.Ordinal)
                .Select(k => new KeywordCompletionData(k))
                .ToList();
        }
    }
}
